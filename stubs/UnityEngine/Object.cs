// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. One world, as Unity's is: every GameObject made outside a
// prefab belongs to the running scene, which PlayerLoop steps frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    /// <summary>Places a script in the editor's Add Component menu; the player ignores it.</summary>
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        public string name = "";
        internal bool destroyed;

        /// <summary>False for a missing or destroyed object, as in Unity.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Gives only the name here, unlike Unity, which adds the object's type in brackets after
        /// it.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Copies the whole hierarchy with every component into the scene; references
        /// inside the copy point at the copy's own objects.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.copy_tree((GameObject)original, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>()) GameObject.remap(component, map);
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, because passing a component fails the cast.
        /// Unity instead removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.destroy_at((GameObject)obj, 0);

        public static void Destroy(Object obj, float t) => PlayerLoop.destroy_at((GameObject)obj, t);

        public static T FindObjectOfType<T>() where T : Component =>
            PlayerLoop.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        int layer_value;
        readonly Transform own_transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            own_transform = AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        /// <summary>As in Unity, the layer and transform of a destroyed object throw.</summary>
        public int layer { get => live().layer_value; set => live().layer_value = value; }

        public Transform transform => live().own_transform;

        GameObject live() => destroyed ? throw new MissingReferenceException($"{name} has been destroyed") : this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here. No OnEnable or OnDisable message is sent, unlike Unity,
        /// which sends them when the object's active state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No script method runs here. Unity calls Awake and OnEnable inside AddComponent when
            // the object is active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponentInChildren<T>() where T : Component =>
            active_tree().SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> active_tree()
        {
            if (!activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform)
                foreach (var o in child.gameObject.active_tree()) yield return o;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            send(components, methodName, value, options);

        public void BroadcastMessage(string methodName) =>
            send(active_tree().SelectMany(o => o.components).ToList(), methodName, null, SendMessageOptions.RequireReceiver);

        static void send(List<Component> receivers, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var component in receivers.ToList())
            {
                // Only public methods are found, because GetMethods is called without binding
                // flags. Unity's SendMessage also reaches private methods.
                var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method == null) continue;
                received = true;
                var parameters = method.GetParameters();
                PlayerLoop.call(component, method, parameters.Length == 0 ? null
                    : new[] { value == null ? null : Convert.ChangeType(value, parameters[0].ParameterType) });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                PlayerLoop.Log($"SendMessage {methodName} has no receiver");
        }

        /// <summary>
        /// A name that holds a slash is matched whole here, unlike Unity, which walks it as a path
        /// through parents.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal static GameObject copy_tree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copy keeps its original's name here, unlike Unity, which appends "(Clone)" to
            // the name of the copied root.
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.copy_local(original.transform, parent);
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform) copy_tree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void remap(Component component, Dictionary<Object, Object> map)
        {
            for (var type = component.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(component, mapped);
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out var element)) copy[i] = element;
                        field.SetValue(component, copy);
                    }
                }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);

        public Component[] GetComponentsInChildren(Type type) =>
            gameObject.active_tree().SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();

        /// <summary>
        /// Every field is copied here, and list or other reference fields are shared with the
        /// original. Unity copies only serialized fields, gives collections their own copies and
        /// leaves other fields at their initial values.
        /// </summary>
        internal virtual Component clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resume_time;
        internal int resume_frame;
        internal WWW www;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool main_done, started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.start_coroutine(this, routine);

        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        /// <summary>
        /// Only a public method with no parameters is found here, unlike Unity, which also invokes
        /// private ones.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Invoke
            {
                owner = this, method = GetType().GetMethod(methodName, Type.EmptyTypes), next = Time.time + time, rate = repeatRate
            });

        public static void print(object message) => Debug.Log(message);

        internal override Component clone()
        {
            var copy = (MonoBehaviour)base.clone();
            copy.main_done = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parent_transform;
        readonly List<Transform> children = new List<Transform>();

        internal override Component clone() => throw new InvalidOperationException("a Transform is copied with its GameObject");

        internal void copy_local(Transform original, Transform parent)
        {
            parent_transform = parent;
            parent?.children.Add(this);
            localPosition = original.localPosition;
            localRotation = original.localRotation;
            localScale = original.localScale;
        }

        public Transform parent
        {
            get => parent_transform;
            // World position and rotation are kept, but localScale stays as it was. Unity also
            // adjusts localScale to keep the world scale.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => parent_transform == null ? this : parent_transform.root;

        public int childCount => children.Count;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale);

        public new Vector3 position
        {
            get => parent_transform == null ? localPosition : parent_transform.TransformPoint(localPosition);
            set => localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value);
        }

        public new Quaternion rotation
        {
            get => parent_transform == null ? localRotation : parent_transform.rotation * localRotation;
            set => localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>Setting a zero direction leaves the facing as it is.</summary>
        public new Vector3 forward
        {
            get => rotation * Vector3.forward;
            set { if (value.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction);
        }

        /// <summary>The path of names from the root, as the host's listing shows it.</summary>
        public string path => parent_transform == null ? gameObject.name : parent_transform.path + "/" + gameObject.name;
    }
}
