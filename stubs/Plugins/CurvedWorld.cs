// Stand-in for the curved-world shader plug-in's controller and its runner example's scene
// manager: the bend values are held (nothing is drawn); the scene manager holds the road's move
// direction and speed, and destroys the car or chunk it is handed.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X;
        public float _V_CW_Bend_Y;
    }

    public class Runner_SceneManager : MonoBehaviour
    {
        public static Vector3 moveVector = new Vector3(0, 0, -1);
        public static Runner_SceneManager get;
        public float speed = 1f;

        void Awake() { get = this; }

        public void DestroyCar(Component car) { Destroy(car.gameObject); }
        public void DestroyChunk(Component chunk) { Destroy(chunk.gameObject); }
    }
}
