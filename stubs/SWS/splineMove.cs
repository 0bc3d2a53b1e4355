// Stand-in for Simple Waypoint System (SWS.splineMove): moves its object forward at speed while not paused; no paths. Not SWS's code.
using System.Collections;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public float speed = 5f;

        bool moving;
        bool paused;
        Coroutine waitRoutine;

        public bool Paused
        {
            get { return paused; }
        }

        protected virtual void Start()
        {
            CreateTween();
        }

        // Starts the movement.
        protected virtual void CreateTween()
        {
            moving = true;
        }

        void Update()
        {
            if (moving && !paused)
                transform.position += transform.forward * speed * Time.deltaTime;
        }

        // 0 seconds pauses until Resume; more resumes by itself after that time.
        public void Pause(float seconds = 0f)
        {
            StopWait();
            paused = true;
            if (seconds > 0f)
                waitRoutine = StartCoroutine(Wait(seconds));
        }

        public void Resume()
        {
            StopWait();
            paused = false;
        }

        IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            waitRoutine = null;
            paused = false;
        }

        void StopWait()
        {
            if (waitRoutine != null)
                StopCoroutine(waitRoutine);
            waitRoutine = null;
        }
    }
}
