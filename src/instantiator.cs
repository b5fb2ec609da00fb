/*
 * Creates a fresh child instance of _prefab under this object on every enable and removes it on
 * disable.
 */
using UnityEngine;

    /// <summary>
    /// Instantiator.
    /// </summary>
    public class Instantiator : MonoBehaviour
    {
        protected GameObject _instance;

        // stock the prefab
        [SerializeField]
        public GameObject _prefab;

        // keep the instance in memory
        public virtual void OnEnable()
        {
            _instance = NGUITools.AddChild(this.gameObject, _prefab, false);
        }

        void OnDisable()
        {
            if(this._instance == null) return; 

            this._instance.SetActive(false);
            GameObject instanceToDestroy = this._instance;

            // The instance is hidden at once and destroyed a frame later through a captured local,
            // so a re-enable in between creates its own new instance, which is left alone.
            MonoBehaviourInstance.ExecuteAtNextFrame(()=> GameObject.Destroy(instanceToDestroy));
        }
    }
