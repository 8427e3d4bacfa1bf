// Stand-in for Entitas (ECS library): matches entities holding all of, or any of, some component indices.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public class Matcher<TEntity> : IAllOfMatcher<TEntity>, IAnyOfMatcher<TEntity> where TEntity : class, IEntity {

        int[] _allOfIndices;
        int[] _anyOfIndices;

        public string[] componentNames { get; set; }

        /// <summary>
        /// Every index the matcher looks at; a group is updated whenever one of them changes.
        /// </summary>
        public int[] indices { get { return _allOfIndices ?? _anyOfIndices; } }

        Matcher() {
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            var matcher = new Matcher<TEntity>();
            matcher._allOfIndices = Distinct(indices);
            return matcher;
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AllOf(MergeIndices(matchers));
            matcher.componentNames = NamesOf(matchers);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) {
            var matcher = new Matcher<TEntity>();
            matcher._anyOfIndices = Distinct(indices);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AnyOf(MergeIndices(matchers));
            matcher.componentNames = NamesOf(matchers);
            return matcher;
        }

        public bool Matches(TEntity entity) {
            return _allOfIndices != null ? entity.HasComponents(_allOfIndices) : entity.HasAnyComponent(_anyOfIndices);
        }

        static int[] MergeIndices(IMatcher<TEntity>[] matchers) {
            // Entitas throws here when a matcher has more than one index; this stub merges all
            // their indices instead.
            return matchers.SelectMany(m => m.indices).ToArray();
        }

        static string[] NamesOf(IMatcher<TEntity>[] matchers) {
            foreach (var m in matchers) {
                var named = m as Matcher<TEntity>;
                if (named != null && named.componentNames != null) {
                    return named.componentNames;
                }
            }
            return null;
        }

        static int[] Distinct(IEnumerable<int> indices) {
            return indices.Distinct().OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Matchers built separately from the same indices are equal, so a context keeps one group for them.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null
                && SameIndices(_allOfIndices, other._allOfIndices)
                && SameIndices(_anyOfIndices, other._anyOfIndices);
        }

        static bool SameIndices(int[] a, int[] b) {
            return a == null ? b == null : b != null && a.SequenceEqual(b);
        }

        public override int GetHashCode() {
            int hash = _allOfIndices != null ? 1 : 2;
            foreach (var index in indices) {
                hash = hash * 397 ^ index;
            }
            return hash;
        }

        public override string ToString() {
            var names = indices.Select(i => componentNames != null && i < componentNames.Length ? componentNames[i] : i.ToString());
            return (_allOfIndices != null ? "AllOf(" : "AnyOf(") + string.Join(", ", names) + ")";
        }
    }
}
