// Stand-in for Unity's Transform: local position, rotation and scale composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform par;

        internal void Attach(Transform p)
        {
            par?.children.RemoveAll(c => (object)c == this);
            par = p;
            p?.children.Add(this);
        }

        // This transform and all below it, parents before children, in order.
        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var t in c.Tree()) yield return t;
        }

        /// <summary>Setting it keeps the world pose, as in Unity.</summary>
        public Transform parent
        {
            get => par;
            set
            {
                if ((object)value == par) return;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                bool[] before = GameObject.Snapshot(gameObject);
                Attach(value);
                position = p;
                rotation = r;
                ls = par == null ? s : Vector3.Scale(s, Vector3.Inverse(par.lossyScale));
                GameObject.Activate(gameObject, before);
            }
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales component by component and ignores rotation. Under a rotated
        /// parent with non-uniform scale this can differ from Unity, which reads lossyScale from
        /// the world matrix.
        /// </summary>
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 position
        {
            get => par == null ? lp : par.TransformPoint(lp);
            set => lp = par == null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lr * Vector3.Scale(ls, p) + lp;
            return par == null ? q : par.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = par == null ? p : par.InverseTransformPoint(p);
            return Vector3.Scale(Quaternion.Inverse(lr) * (q - lp), Vector3.Inverse(ls));
        }

        /// <summary>Moves along the local axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void LookAt(Transform target) => LookAt(target, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target.position - position, worldUp);

        public bool IsChildOf(Transform p) => this == p || (par != null && par.IsChildOf(p));

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
