/*
 * Places a car at a random lateral position 140 to 239 units ahead. Each physics step moves it
 * along the shared move vector, scaled by its own random factor of 2 to 6.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
	[AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Car")]
	public class Runner_Car : MonoBehaviour
	{
		Rigidbody rigidBody;

		public float speed = 1f;

		void Start () 
		{
			rigidBody = GetComponent<Rigidbody>();

			transform.position = new Vector3(Random.Range(-3.5f, 3.5f), 1, Random.Range(140,240));
			speed = Random.Range(2f, 6f);
		}

		void FixedUpdate()
		{
			rigidBody.MovePosition( transform.position + Runner_SceneManager.moveVector * Runner_SceneManager.get.speed * Time.deltaTime * speed);

			if(transform.position.y < - 10)
			{
				Runner_SceneManager.get.DestroyCar (this);
			}
		}
	}
}
