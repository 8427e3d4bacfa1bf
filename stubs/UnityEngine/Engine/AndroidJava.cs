// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): there is no Java VM off Android; a call is logged and answers the type's default.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Log(methodName);
        /// <summary>
        /// Returns default(T) without calling anything; Unity's Call&lt;T&gt; runs the Java method
        /// and returns its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Log(methodName); return default(T); }
        public void CallStatic(string methodName, params object[] args) => Log(methodName + "(" + string.Join(", ", System.Linq.Enumerable.Select(args ?? new object[] { null }, Format)) + ")");
        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName); return default(T); }
        public T GetStatic<T>(string fieldName) { Log(fieldName); return default(T); }
        public void Dispose() { }

        private static string Format(object arg) => arg is System.Collections.IDictionary map
            ? "{" + string.Join(", ", Entries(map)) + "}"
            : arg?.ToString() ?? "null";

        private static System.Collections.Generic.IEnumerable<string> Entries(System.Collections.IDictionary map)
        {
            for (var e = map.GetEnumerator(); e.MoveNext();) yield return e.Key + "=" + e.Value;
        }

        private void Log(string member) => Debug.Log($"AndroidJava: {className}.{member} (no Java VM here)");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
