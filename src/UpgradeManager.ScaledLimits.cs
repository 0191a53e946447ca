/*
 * Produces scaled views of the integer ranges stored on owner.limits. Five quantities (credits,
 * science, bonus credits, bonus science and capacity) each get a scope object carrying one float
 * multiplier and a Min and a Max generator. Each generator only stores its scope and owner; the
 * nested Enumerator created by GetEnumerator does the work, pulling from the stored collection and
 * scaling each value lazily in MoveNext with Mathf.RoundToInt. The multiplier and the collection
 * are reached through shared references, not copied, so a caller can change scope.multiplier or
 * owner.limits between enumerations without rebuilding any generator.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Holds the credit multiplier that the ScaledCreditsMin and ScaledCreditsMax generators read
    /// on every MoveNext.
    /// </summary>
    [Serializable]
    internal class CreditsScope
    {
        /// <summary>
        /// The scaled value is RoundToInt(stored * multiplier): a multiplier of 1 yields the stored
        /// values unchanged, and 0 turns every value into 0. An instance whose multiplier is never
        /// assigned keeps the float default of 0, so every scaled credit comes out 0.
        /// </summary>
        internal float multiplier;
    }

    /// <summary>
    /// Holds the science multiplier that the ScaledScienceMin and ScaledScienceMax generators read
    /// on every MoveNext.
    /// </summary>
    [Serializable]
    internal class ScienceScope
    {
        /// <summary>
        /// Scales both scienceMin and scienceMax; one instance passed to both generators keeps
        /// their scaling in step, while separate instances can drift apart.
        /// </summary>
        internal float multiplier;
    }

    /// <summary>
    /// Holds the bonus credit multiplier that the ScaledBonusCreditsMin and ScaledBonusCreditsMax
    /// generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class BonusCreditsScope
    {
        /// <summary>
        /// Applied only to the bonusCreditsMin and bonusCreditsMax collections, independently of
        /// the plain credit multiplier in CreditsScope.
        /// </summary>
        internal float multiplier;
    }

    /// <summary>
    /// Holds the bonus science multiplier that the ScaledBonusScienceMin and ScaledBonusScienceMax
    /// generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class BonusScienceScope
    {
        /// <summary>
        /// Applied only to the bonusScienceMin and bonusScienceMax collections; a value of 2 turns
        /// a stored 3 into 6.
        /// </summary>
        internal float multiplier;
    }

    /// <summary>
    /// Holds the capacity multiplier that the ScaledCapacityMin and ScaledCapacityMax generators
    /// read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class CapacityScope
    {
        /// <summary>
        /// For example, 0.25 turns a stored 3 into 0.75, which rounds to 1, and a stored 1 into
        /// 0.25, which rounds to 0.
        /// </summary>
        internal float multiplier;
    }

    [Serializable]
    internal sealed partial class ScaledCreditsMin : Boo.Lang.GenericGenerator<int>
    {
        /// <summary>
        /// Held by reference, so every enumerator created later sees the multiplier value current
        /// at the time of each MoveNext.
        /// </summary>
        internal UpgradeManager.CreditsScope scope;
        /// <summary>
        /// The enumerator goes through owner.limits.creditsMin each time Reset runs, so the owner
        /// must have limits set before enumeration starts.
        /// </summary>
        internal UpgradeManager owner;

        /// <summary>
        /// Only stores the references; nothing is read from scope or owner until GetEnumerator and
        /// MoveNext run.
        /// </summary>
        public ScaledCreditsMin(UpgradeManager.CreditsScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        /// <summary>
        /// Builds a fresh Enumerator on each call, so every foreach starts again at the first
        /// stored entry, and separate loops over the same generator do not share a position.
        /// </summary>
        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every creditsMin entry multiplied by scope.multiplier and rounded to a whole
        /// number. The stored values are left untouched.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.CreditsScope scope;
            private UpgradeManager owner;
            /// <summary>
            /// Enumerator over the stored collection; each MoveNext advances it by one and scales
            /// its value into current.
            /// </summary>
            private IEnumerator<int> source;
            /// <summary>
            /// Starts at 0, so Current reads 0 before the first MoveNext. It keeps the last scaled
            /// value after MoveNext returns false, since the false branch leaves it untouched.
            /// </summary>
            private int current;

            /// <summary>
            /// The multiplier is read through scope on every MoveNext, not copied here. A change to
            /// scope.multiplier during enumeration affects the values that have not been read yet.
            /// </summary>
            public Enumerator(UpgradeManager.CreditsScope scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                // Reset must run here, because MoveNext calls source.MoveNext and source would
                // otherwise still be null.
                Reset();
            }

            public virtual void Reset()
            {
                // Reads owner.limits at the moment Reset runs. If owner.limits is replaced
                // mid-enumeration, this enumerator keeps walking the old collection until Reset is
                // called again.
                source = ((IEnumerable<int>)owner.limits.creditsMin).GetEnumerator();
            }

            /// <summary>
            /// The non-generic form boxes the int, so untyped callers receive the same value as
            /// Current in an object.
            /// </summary>
            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            /// <summary>
            /// Holds the already scaled and rounded value, not the stored one.
            /// </summary>
            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                // On an empty collection the first call returns false and current stays 0.
                if (source.MoveNext())
                {
                    // RoundToInt sends halves to the even neighbour: a stored 3 with multiplier
                    // 1.5 gives 4.5, then 4, while a stored 5 gives 7.5, then 8.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                // MemberwiseClone copies the reference fields, so the clone shares source and
                // scope with this enumerator; advancing one also advances the other's underlying
                // position.
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                // Passes disposal on to the collection's enumerator; a foreach over the generator
                // triggers this automatically when the loop ends.
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledCreditsMax : Boo.Lang.GenericGenerator<int>
    {
        /// <summary>
        /// Normally the same scope object as ScaledCreditsMin gets, which is what keeps both ends
        /// of the credit range scaled together.
        /// </summary>
        internal UpgradeManager.CreditsScope scope;
        internal UpgradeManager owner;

        public ScaledCreditsMax(UpgradeManager.CreditsScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // The argument order matches this Enumerator's constructor; the two parameter types
            // differ, so a swapped order would not compile.
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every creditsMax entry multiplied by scope.multiplier. This is the same
        /// multiplier as creditsMin, so the minimum and maximum scale together. If the multiplier
        /// is negative, the scaled minimum can end up above the scaled maximum.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.CreditsScope scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.CreditsScope scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
                // Reads creditsMax independently of creditsMin, so nothing here requires the two
                // collections to have equal length or matching indexes.
                source = ((IEnumerable<int>)owner.limits.creditsMax).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A stored 20 with multiplier 1.25 gives exactly 25.0, which rounds to 25.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledScienceMin : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.ScienceScope scope;
        internal UpgradeManager owner;

        public ScaledScienceMin(UpgradeManager.ScienceScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Unlike the credit generators, this Enumerator takes owner first and scope second.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every scienceMin entry multiplied by scope.multiplier and rounded. The science
        /// ranges use a different multiplier from the credit ranges.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.ScienceScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.ScienceScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // Reset swaps in a new source without touching current, so Current keeps its last
                // value until the next MoveNext.
                source = ((IEnumerable<int>)owner.limits.scienceMin).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A stored 7 with multiplier 1.5 gives 10.5, which rounds to the even 10, not
                    // 11.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledScienceMax : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.ScienceScope scope;
        internal UpgradeManager owner;

        public ScaledScienceMax(UpgradeManager.ScienceScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Each call gives an independent enumerator reading scope.multiplier live.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every scienceMax entry multiplied by scope.multiplier, paired with scienceMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.ScienceScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.ScienceScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // Looked up through owner.limits on every Reset, so a new scienceMax collection
                // assigned to limits is picked up on the next enumeration.
                source = ((IEnumerable<int>)owner.limits.scienceMax).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A negative multiplier also flips rounding direction at halves: -3 times 0.5
                    // gives -1.5, which rounds to the even -2.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledBonusCreditsMin : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.BonusCreditsScope scope;
        internal UpgradeManager owner;

        public ScaledBonusCreditsMin(UpgradeManager.BonusCreditsScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Uses the scope-first constructor order, matching the Enumerator below.
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every bonusCreditsMin entry multiplied by scope.multiplier, which is read through
        /// the BonusCreditsScope.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.BonusCreditsScope scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.BonusCreditsScope scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
                // The cast to IEnumerable<int> lets the same scaling loop walk whatever collection
                // type bonusCreditsMin is declared as.
                source = ((IEnumerable<int>)owner.limits.bonusCreditsMin).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // Only the bonus multiplier is applied; the plain credit multiplier is not
                    // combined with it here.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledBonusCreditsMax : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.BonusCreditsScope scope;
        internal UpgradeManager owner;

        public ScaledBonusCreditsMax(UpgradeManager.BonusCreditsScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Uses the owner-first constructor order, unlike ScaledBonusCreditsMin.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusCreditsMax entry multiplied by scope.multiplier, paired with
        /// bonusCreditsMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.BonusCreditsScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.BonusCreditsScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // Reads the collection fresh on each Reset, independent of the bonusCreditsMin
                // enumerator's position.
                source = ((IEnumerable<int>)owner.limits.bonusCreditsMax).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A stored 9 with multiplier 0.5 gives 4.5, which rounds to 4.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledBonusScienceMin : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.BonusScienceScope scope;
        internal UpgradeManager owner;

        public ScaledBonusScienceMin(UpgradeManager.BonusScienceScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Creates a new owner-first Enumerator per call.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusScienceMin entry multiplied by scope.multiplier, which is read through
        /// the BonusScienceScope.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.BonusScienceScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.BonusScienceScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // Calling Reset on a partly consumed enumerator restarts at the first
                // bonusScienceMin entry.
                source = ((IEnumerable<int>)owner.limits.bonusScienceMin).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A stored 5 with multiplier 2 gives exactly 10.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledBonusScienceMax : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.BonusScienceScope scope;
        internal UpgradeManager owner;

        public ScaledBonusScienceMax(UpgradeManager.BonusScienceScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Separate calls do not share position, so two loops can run over the maximum range
            // side by side.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusScienceMax entry multiplied by scope.multiplier, paired with
        /// bonusScienceMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.BonusScienceScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.BonusScienceScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // The collection is read at Reset, not at construction of the generator.
                source = ((IEnumerable<int>)owner.limits.bonusScienceMax).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A multiplier of 0 turns every bonusScienceMax entry into 0 regardless of its
                    // stored value.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledCapacityMin : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.CapacityScope scope;
        internal UpgradeManager owner;

        public ScaledCapacityMin(UpgradeManager.CapacityScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Uses the scope-first constructor order.
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every capacityMin entry multiplied by scope.multiplier and rounded. A multiplier
        /// below 0.5 can round a stored 1 down to 0.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.CapacityScope scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.CapacityScope scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
                // Reads capacityMin from owner.limits at Reset time.
                source = ((IEnumerable<int>)owner.limits.capacityMin).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    // A multiplier of exactly 0.5 also sends a stored 1 to 0, since 0.5 rounds to
                    // the even 0.
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class ScaledCapacityMax : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.CapacityScope scope;
        internal UpgradeManager owner;

        public ScaledCapacityMax(UpgradeManager.CapacityScope scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            // Uses the owner-first constructor order, unlike ScaledCapacityMin.
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every capacityMax entry multiplied by scope.multiplier, paired with capacityMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.CapacityScope scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.CapacityScope scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
                // Walks capacityMax on its own, with no index pairing enforced against
                // capacityMin.
                source = ((IEnumerable<int>)owner.limits.capacityMax).GetEnumerator();
            }

            object IEnumerator.Current
            {
                [Boo.Lang.DuckTyped]
                get { return current; }
            }

            public virtual int Current
            {
                get { return current; }
            }

            public virtual bool MoveNext()
            {
                if (source.MoveNext())
                {
                    current = Mathf.RoundToInt(source.Current * scope.multiplier);
                    // A stored 6 with multiplier 0.25 gives 1.5, which rounds to the even 2.
                    return true;
                }
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                // Releases only the collection's enumerator; scope and owner stay usable by other
                // enumerators.
                source.Dispose();
            }
        }
    }
}
