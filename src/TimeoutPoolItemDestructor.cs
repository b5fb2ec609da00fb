using UnityEngine;

/// <summary>
/// Sends its object back into the pool once it has been active for the timeout.
/// </summary>
public class TimeoutPoolItemDestructor : MonoBehaviour
{
	[SerializeField] private float _timeout = 1f;

	private float _activeTime;

	private void OnEnable()
	{
		_activeTime = 0f;
	}

	private void Update()
	{
		_activeTime += Time.deltaTime;
		if (_activeTime >= _timeout) Pool.Instance.Push(this);
	}
}
