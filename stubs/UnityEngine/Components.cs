// Stand-in for Unity's Animator, NavMeshAgent, AudioSource, AudioClip, MeshRenderer, Camera and Physics.Linecast:
// states and flags are kept, agents walk straight, nothing is drawn or heard, and there are no colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;
        string state;

        public void SetBool(string name, bool value)
        {
            if (bools == null) bools = new Dictionary<string, bool>();
            bools[name] = value;
        }

        public bool GetBool(string name) { return bools != null && bools.ContainsKey(name) && bools[name]; }

        public void Play(string stateName) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed;
        internal bool stopped = true;

        public Vector3 destination { get; private set; }

        public void SetDestination(Vector3 target)
        {
            destination = target;
            stopped = false;
        }

        public void Stop() { stopped = true; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) { }
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A pinhole looking along +z, 60 degrees high; z is the depth.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float focal = Screen.height / 2 / (float)System.Math.Tan(30 * Mathf.Deg2Rad);
            return new Vector3(Screen.width / 2 + focal * d.x / d.z, Screen.height / 2 + focal * d.y / d.z, d.z);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public static class Physics
    {
        /// <summary>
        /// True where a live object on a layer of the mask stands within 0.5 of the segment.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            Vector3 segment = end - start;
            foreach (GameObject g in Engine.Live())
            {
                if ((layerMask & (1 << g.layer)) == 0) continue;
                float along = Vector3.Dot(g.transform.position - start, segment) / Vector3.Dot(segment, segment);
                Vector3 nearest = start + segment * System.Math.Max(0, System.Math.Min(1, along));
                if ((g.transform.position - nearest).magnitude <= 0.5f) return true;
            }
            return false;
        }
    }
}
