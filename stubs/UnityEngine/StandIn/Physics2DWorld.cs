// Part of the Unity engine stand-in: 2D physics contacts, run once a frame after LateUpdate (Engine.Frame
// calls Step). Each frame it takes the live, enabled colliders on objects active
// in the hierarchy, their world boxes (position, lossy scale, size and offset; rotation ignored), and for
// each overlapping pair on two different objects:
//  - when either is a trigger: OnTriggerEnter2D(Collider2D other) the first frame, OnTriggerStay2D after,
//    OnTriggerExit2D once they part or one is disabled or leaves the hierarchy (none when one is
//    destroyed: Unity 5's 2D physics, which this game was written for, sends no callback then);
//  - otherwise, when either has a Rigidbody2D: OnCollisionEnter2D / Stay2D / Exit2D (Collision2D).
// Messages go to every script on each side's object, by name, private methods included. Bodies are not
// moved. All pairs are tested (O(n^2)), in creation order, so runs repeat. Pairs on two layers that the
// layer collision matrix (the project's physics settings, which the start gives through
// Runtime.IgnoreLayerCollision; all layers collide by default) ignores never touch.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Physics2DWorld
    {
        private struct Pair
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
        }

        private sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b);
            }

            public int GetHashCode(Pair p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.a) * 31
                    + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.b);
            }
        }

        // The pairs in contact after the last step, in the order they began, and the same as a set.
        private static List<Pair> s_Contacts = new List<Pair>();
        private static HashSet<Pair> s_ContactSet = new HashSet<Pair>(new PairComparer());

        // The layer pairs that do not collide.
        private static bool[,] s_IgnoredLayers = new bool[32, 32];

        internal static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            s_IgnoredLayers[layer1, layer2] = ignore;
            s_IgnoredLayers[layer2, layer1] = ignore;
        }

        /// <summary>Forgets every contact (a new game).</summary>
        internal static void Reset()
        {
            s_Contacts = new List<Pair>();
            s_ContactSet = new HashSet<Pair>(new PairComparer());
            s_IgnoredLayers = new bool[32, 32];
        }

        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.GameObjects)
            {
                if (!Object.IsAlive(go))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && !col.isDestroyed && col.enabled)
                    {
                        if (!go.activeInHierarchy)
                        {
                            break;
                        }
                        colliders.Add(col);
                    }
                }
            }

            int n = colliders.Count;
            Vector2[] mins = new Vector2[n];
            Vector2[] maxs = new Vector2[n];
            bool[] bodies = new bool[n];
            for (int i = 0; i < n; i++)
            {
                colliders[i].GetWorldBox(out mins[i], out maxs[i]);
                bodies[i] = colliders[i].attachedRigidbody != null;
            }

            List<Pair> current = new List<Pair>();
            HashSet<Pair> currentSet = new HashSet<Pair>(new PairComparer());
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || s_IgnoredLayers[a.gameObject.layer & 31, b.gameObject.layer & 31])
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !bodies[i] && !bodies[j])
                    {
                        continue;
                    }
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y)
                    {
                        continue;
                    }
                    Pair p = new Pair { a = a, b = b, trigger = trigger };
                    current.Add(p);
                    currentSet.Add(p);
                }
            }

            List<Pair> previous = s_Contacts;
            HashSet<Pair> previousSet = s_ContactSet;
            s_Contacts = current;
            s_ContactSet = currentSet;

            // Exits first (pairs that parted, or whose collider went away or changed kind), then enters and stays.
            foreach (Pair p in previous)
            {
                Pair now;
                bool still = currentSet.TryGetValue(p, out now) && now.trigger == p.trigger;
                if (!still && !Gone(p.a) && !Gone(p.b))
                {
                    Notify(p, p.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
                }
            }
            foreach (Pair p in current)
            {
                Pair before;
                bool was = previousSet.TryGetValue(p, out before) && before.trigger == p.trigger;
                if (p.trigger)
                {
                    Notify(p, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
                else
                {
                    Notify(p, was ? "OnCollisionStay2D" : "OnCollisionEnter2D");
                }
            }
        }

        private static bool Gone(Collider2D c)
        {
            return c.isDestroyed || c.owner == null || !Object.IsAlive(c.owner);
        }

        private static void Notify(Pair p, string message)
        {
            SendTo(p.a, p.trigger ? (object)p.b : new Collision2D(p.b), message);
            SendTo(p.b, p.trigger ? (object)p.a : new Collision2D(p.a), message);
        }

        private static void SendTo(Collider2D self, object argument, string message)
        {
            GameObject go = self.owner;
            if (self.isDestroyed || go == null || !Object.IsAlive(go) || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.isDestroyed)
                {
                    Messages.Send(mb, message, argument);
                }
            }
        }
    }
}
