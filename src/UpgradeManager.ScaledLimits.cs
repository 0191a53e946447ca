using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Holds the credit multiplier that the bt and bu generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class bo
    {
        internal float hs;
    }

    /// <summary>
    /// Holds the science multiplier that the bv and bw generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class bp
    {
        internal float ht;
    }

    /// <summary>
    /// Holds the bonus credit multiplier that the bx and bz generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class bq
    {
        internal float hu;
    }

    /// <summary>
    /// Holds the bonus science multiplier that the ca and cb generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class br
    {
        internal float hv;
    }

    /// <summary>
    /// Holds the capacity multiplier that the cd and ce generators read on every MoveNext.
    /// </summary>
    [Serializable]
    internal class bs
    {
        internal float hw;
    }

    [Serializable]
    internal sealed partial class bt : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bo scope;
        internal UpgradeManager owner;

        public bt(UpgradeManager.bo scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every creditsMin entry multiplied by scope.hs and rounded to a whole number. The
        /// stored values are left untouched.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.bo scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            /// <summary>
            /// The multiplier is read through scope on every MoveNext, not copied here. A change to
            /// scope.hs during enumeration affects the values that have not been read yet.
            /// </summary>
            public Enumerator(UpgradeManager.bo scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                // Reset is called here so that source is set before the first MoveNext. Without
                // it, MoveNext would dereference a null source.
                Reset();
            }

            public virtual void Reset()
            {
                // A new enumerator is created from the live creditsMin collection each time, so
                // Reset reflects any change to the stored values since the last pass. It does not
                // replay a snapshot. The previous source enumerator is replaced without being
                // disposed.
                source = ((IEnumerable<int>)owner.limits.creditsMin).GetEnumerator();
            }

            object IEnumerator.Current
            {
                // The non-generic Current boxes the cached int. It returns the scaled value, not
                // the stored one.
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
                    // Mathf.RoundToInt rounds halves to the nearest even number, so with a
                    // multiplier of 1.5 a stored 1 gives 2 (1.5), 3 gives 4 (4.5) and 5 gives 8
                    // (7.5). Values are not truncated and the result is not clamped.
                    current = Mathf.RoundToInt(source.Current * scope.hs);
                    return true;
                }
                // When the stored range is empty, MoveNext returns false on the first call, and
                // current keeps its default of 0.
                return false;
            }

            [Boo.Lang.DuckTyped]
            public virtual object Clone()
            {
                // This is a shallow copy: the clone shares the same source enumerator, scope and
                // owner. Advancing one copy also advances the other, and disposing either copy
                // disposes the source for both.
                return MemberwiseClone();
            }

            public virtual void Dispose()
            {
                // Dispose passes through to the underlying enumerator. Call it at most once per
                // Reset, because a second source is not created until Reset runs again.
                source.Dispose();
            }
        }
    }

    [Serializable]
    internal sealed partial class bu : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bo scope;
        internal UpgradeManager owner;

        public bu(UpgradeManager.bo scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every creditsMax entry multiplied by scope.hs. This is the same multiplier as
        /// creditsMin, so the minimum and maximum scale together. If hs is negative, the scaled
        /// minimum can end up above the scaled maximum.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.bo scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.bo scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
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
                    // The rounding matches the minimum side. A range of 1 to 3 at 1.5 becomes 2 to
                    // 4.
                    current = Mathf.RoundToInt(source.Current * scope.hs);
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
    internal sealed partial class bv : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bp scope;
        internal UpgradeManager owner;

        public bv(UpgradeManager.bp scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every scienceMin entry multiplied by scope.ht and rounded. The science ranges use
        /// a different multiplier from the credit ranges.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.bp scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.bp scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    // The float product is rounded per element. If the product is outside the int
                    // range, RoundToInt does not produce a meaningful value.
                    current = Mathf.RoundToInt(source.Current * scope.ht);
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
    internal sealed partial class bw : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bp scope;
        internal UpgradeManager owner;

        public bw(UpgradeManager.bp scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every scienceMax entry multiplied by scope.ht, paired with scienceMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.bp scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.bp scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.ht);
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
    internal sealed partial class bx : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bq scope;
        internal UpgradeManager owner;

        public bx(UpgradeManager.bq scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every bonusCreditsMin entry multiplied by scope.hu, which is read through the bq
        /// scope.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.bq scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.bq scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.hu);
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
    internal sealed partial class bz : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bq scope;
        internal UpgradeManager owner;

        public bz(UpgradeManager.bq scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusCreditsMax entry multiplied by scope.hu, paired with bonusCreditsMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.bq scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.bq scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.hu);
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
    internal sealed partial class ca : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.br scope;
        internal UpgradeManager owner;

        public ca(UpgradeManager.br scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusScienceMin entry multiplied by scope.hv, which is read through the br
        /// scope.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.br scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.br scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.hv);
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
    internal sealed partial class cb : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.br scope;
        internal UpgradeManager owner;

        public cb(UpgradeManager.br scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every bonusScienceMax entry multiplied by scope.hv, paired with bonusScienceMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.br scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.br scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.hv);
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
    internal sealed partial class cd : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bs scope;
        internal UpgradeManager owner;

        public cd(UpgradeManager.bs scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(scope, owner);
        }

        /// <summary>
        /// Yields every capacityMin entry multiplied by scope.hw and rounded. A multiplier below
        /// 0.5 can round a stored 1 down to 0.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager.bs scope;
            private UpgradeManager owner;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager.bs scope, UpgradeManager owner)
            {
                this.scope = scope;
                this.owner = owner;
                Reset();
            }

            public virtual void Reset()
            {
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
                    current = Mathf.RoundToInt(source.Current * scope.hw);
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
    internal sealed partial class ce : Boo.Lang.GenericGenerator<int>
    {
        internal UpgradeManager.bs scope;
        internal UpgradeManager owner;

        public ce(UpgradeManager.bs scope, UpgradeManager owner)
        {
            this.scope = scope;
            this.owner = owner;
        }

        public override IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(owner, scope);
        }

        /// <summary>
        /// Yields every capacityMax entry multiplied by scope.hw, paired with capacityMin.
        /// </summary>
        [Serializable]
        internal class Enumerator : IEnumerator<int>, IDisposable, ICloneable
        {
            private UpgradeManager owner;
            private UpgradeManager.bs scope;
            private IEnumerator<int> source;
            private int current;

            public Enumerator(UpgradeManager owner, UpgradeManager.bs scope)
            {
                this.owner = owner;
                this.scope = scope;
                Reset();
            }

            public virtual void Reset()
            {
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
                    // At 0.4, a stored 1 gives 0 and a stored 2 gives 1 (0.8 rounds up), so small
                    // capacities can collapse to zero.
                    current = Mathf.RoundToInt(source.Current * scope.hw);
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
}
