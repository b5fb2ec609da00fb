/*
 * Spins an asteroid about its own axes only while its renderer is visible. Speeds are in degrees
 * per second, so an xRotationSpeed of 90 gives a quarter turn each second.
 */
using UnityEngine;

    public class AsteroidRotator : MonoBehaviour
    {
        public float xRotationSpeed = 1; //The speed that the Asteroid rotates across the x-axis
        public float yRotationSpeed = 1; //The speed that the Asteroid rotates across the y-axis
        public float zRotationSpeed = 1; //The speed that the Asteroid rotates across the z-axis

        void Update()
        {
           
            if(gameObject.renderer.isVisible)
				transform.Rotate(xRotationSpeed * Time.deltaTime, yRotationSpeed * Time.deltaTime, zRotationSpeed * Time.deltaTime, Space.Self); // define the rotation direction and speed
        }
    }
