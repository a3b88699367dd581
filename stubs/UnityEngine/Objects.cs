// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
// Only what the game's scripts and the start call; the life cycle itself is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Clones the tree with its components' field values and wakes it at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = original.Clone(parent);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return clone;
        }

        // Destroys a game object at the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t = 0)
        {
            // Only game objects can be queued for destruction here, because a component passed in
            // fails the cast; Unity's Destroy on a component removes just that component.
            Engine.doomed.Add(((GameObject)obj, Engine.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab;
        internal bool destroyed;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A prefab is not part of the scene: it is never woken or updated, only cloned.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab;
            transform = AddComponent<Transform>();
            if (!prefab)
                Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (value)
                Engine.Wake(this);
            else
                Engine.StopOrphanedCoroutines();
        }

        // Calls the named method on every behaviour of this object that has one.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                Engine.Call(behaviour, methodName);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { activeSelf = activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.eulerAngles = transform.eulerAngles;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// MemberwiseClone is a shallow copy, so a cloned component's reference fields still point
        /// at the original's objects; Unity's Instantiate redirects references inside the copied
        /// hierarchy to the new copies.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public enum Space { World, Self }

    // Positions compose with the parents' by translation alone; rotation and scale stay local.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position and adds the child last.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The offset is added along the parent's axes, ignoring this transform's rotation; Unity's
        /// Translate defaults to local space and turns the offset by the rotation.
        /// </summary>
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);

        /// <summary>
        /// The space argument is ignored and the Euler angles are just summed; Unity composes the
        /// turn as a quaternion, in local or world space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => eulerAngles += eulers;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class HideInInspector : System.Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int steppedFrame;
        internal Coroutine waiter, waitingOn;
        internal bool done;
    }
}
