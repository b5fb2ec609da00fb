/*
 * Short-lived shell that destroys itself after 5.5 seconds and may spawn one pooled explosion
 * around the 5-second mark.
 */
using UnityEngine;

public class ShellDestroy : MonoBehaviour
{
	private float timeToDestroy = 5.0f;
    private float ownTime;
	[SerializeField]
	private Transform Explosion;
	private bool cantBoom = false;
    private int maxRange = 6;
	// Use this for initialization

	void Start()
    {
		Invoke("DestroyNow", timeToDestroy + timeToDestroy / 10.0f);
	}

	// Update is called once per frame
	void Update()
    {
		float boomDelay = Random.Range(timeToDestroy - timeToDestroy / 10, timeToDestroy + timeToDestroy / 10);
        // Each frame has a one-in-six chance (roll 0 to 5) to schedule IsBoom 4.5 to 5.5 seconds
        // ahead. cantBoom lets only the first such call pop an explosion.
        int roll = Random.Range(0,maxRange);
        if (roll == 2)
        {
            Invoke("IsBoom", boomDelay);
        }
	}

	void DestroyNow()
    {
		Destroy(gameObject);
	}

	void IsBoom()
    {
        TimeoutPoolItemDestructor item = null;
		if(!cantBoom)item = (TimeoutPoolItemDestructor)Pool.Instance.Pop(Explosion.GetComponent<TimeoutPoolItemDestructor>());

        // The explosion is parented to the shell's parent, so it outlives the shell.
        if(null != item)
            item.transform.parent = this.transform.parent;

        cantBoom = true;
	}
}
