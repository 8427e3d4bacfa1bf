/*
 * Records property bindings as Chain objects grouped first by source object and then by source
 * property name, skipping a binding whose target object and target property are already listed for
 * that source.
 */
using System.Collections.Generic;
using Injection;
namespace MVC.Bindings
{
    public class Binding
    {  
        public Binding()
        {
            _dictionary = new Dictionary<object, Dictionary<string, List<Chain>>>();
        }
        private readonly Dictionary<object, Dictionary<string, List<Chain>>> _dictionary;
        public void Bind(object from, string fromProperty, object to, string toProperty)
        {
            var chain = new Chain {From = from, FromProperty = fromProperty, To = to, ToProperty = toProperty};
            Insert(chain);
        }
        
        private void Insert(Chain chain)
        {
            Dictionary<string, List<Chain>> fromGroup;
            // The source object is the dictionary key, so grouping follows its Equals and
            // GetHashCode; a null From or FromProperty makes the dictionary throw
            // ArgumentNullException.
            if (!_dictionary.TryGetValue(chain.From, out fromGroup))
            {
                fromGroup = new Dictionary<string, List<Chain>>();
                _dictionary[chain.From] = fromGroup;
            }
            List<Chain> chainList;
            if (!fromGroup.TryGetValue(chain.FromProperty, out chainList))
            {
                chainList = new List<Chain>();
                fromGroup[chain.FromProperty] = chainList;
            }
            foreach (var c in chainList)
            {
                // To is compared by reference because both sides are typed object, while
                // ToProperty is compared by string value.
                if (c.To == chain.To &&
                    c.ToProperty == chain.ToProperty)
                {
                    return;
                }
            }
            chainList.Add(chain);
        }
    }
}
