// Stand-in for the Unity engine (UnityEngine): the base of every engine object, with
// Destroy, Instantiate and FindObjectsOfType. Nothing is drawn or simulated.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        public virtual string name { get; set; }

        // The object goes at the end of the frame, or at the end of the frame in which t has passed.
        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject is queued here; passing a component does nothing, whereas Unity
            // removes that component.
            if (obj is GameObject gameObject)
                Engine.QueueDestroy(gameObject, t);
        }

        // Clones the whole hierarchy of the original; fields that refer to something inside it
        // point at its clone, all others are copied as they are.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject root = CloneHierarchy(source, clones);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, clones);
            }
            return (T)clones[original];
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject gameObject in Engine.Objects())
            {
                if (!gameObject.activeInHierarchy)
                    continue;
                foreach (Component component in gameObject.components)
                {
                    if (component is T t)
                        found.Add(t);
                }
            }
            return found.ToArray();
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> clones)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf = source.activeSelf;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                clones[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneHierarchy(source.transform.GetChild(i).gameObject, clones);
                child.transform.Attach(clone.transform);
            }
            return clone;
        }

        private static void CopyFields(Object source, Object clone, Dictionary<Object, Object> clones)
        {
            // Every instance field is copied here, private and non-serialized ones too, whereas
            // Unity's Instantiate copies only serialized fields.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = source.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    object value = field.GetValue(source);
                    if (value is Object inner && clones.TryGetValue(inner, out Object innerClone))
                        value = innerClone;
                    field.SetValue(clone, value);
                }
            }
        }
    }
}
