// Stand-in for Unity's Object: names, the destroyed-equals-null rule, Instantiate as a deep copy, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal int id = ++nextId;
        string objectName;

        public virtual string name { get => objectName ?? ""; set => objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        /// <summary>
        /// allowAssets is ignored, and the call goes straight to the one-argument DestroyImmediate.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets) => DestroyImmediate(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, null, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, (position, rotation), false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, (position, rotation), false);
        public static Object Instantiate(Object original) => Clone(original, null, null, false);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, (position, rotation), false);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // A copy of the whole tree; references inside the copied tree point at the copies.
        static Object Clone(Object original, Transform parent, (Vector3, Quaternion)? place, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Unity copies a plain Object such as a ScriptableObject through serialization,
                // which gives the copy its own arrays and lists. This memberwise copy instead
                // shares every reference field with the original, so changing a list through the
                // copy also changes the original.
                Object copy = original.ShallowCopy();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            // The copy wakes once it is whole and placed.
            Engine.Hold(() =>
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (Object copy in map.Values)
                    if (copy is Component c) Remap(c, map);
                if (parent != null) root.transform.SetParent(parent, worldStays);
            });
            if (place.HasValue) { root.transform.position = place.Value.Item1; root.transform.rotation = place.Value.Item2; }
            else if (parent != null && !worldStays)
            {
                root.transform.localPosition = source.transform.localPosition;
                root.transform.localRotation = source.transform.localRotation;
                root.transform.localScale = source.transform.localScale;
            }
            Engine.Wake(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            go.transform.CopyLocal(source.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)c.ShallowCopy();
                copy.id = ++nextId;
                copy.gameObject = go;
                copy.ResetEngineState();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v != null) f.SetValue(c, RemapValue(v, map));
                }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(t, v);
            if (v is Events.UnityEventBase ev) return ev.CopyFor(map);
            return v;
        }
    }

    public enum HideFlags { None = 0, HideAndDontSave = 61, DontSave = 52 }
}
