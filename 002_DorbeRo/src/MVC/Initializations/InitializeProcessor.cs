/*
 * Drives IInitialize objects found among a context's links: Setup collects them, then Process runs
 * each InitializeObject synchronously or ProcessAsync forwards each step of InitializeObjectAsync,
 * in link order. Process and ProcessAsync ignore their links argument and use the list from the
 * last Setup, so Setup must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Context;
using Injection;
using UnityEngine;

namespace MVC.Initializations
{
    public class InitializeProcessor : IDisposable, IProcessor, IAsyncProcess
    {
        public InitializeProcessor()
        {
           
        }
        /// <summary>
        /// Pairs a MethodInfo with a Type; instances are kept in _methods, which Dispose clears.
        /// </summary>
        public class InitializeInfo
        {
            public MethodInfo method;
            public Type type;

            public InitializeInfo(MethodInfo method, Type type)
            {
                this.method = method;
                this.type = type;
            }
        }

        private readonly List<InitializeInfo> _methods = new List<InitializeInfo>();
        private readonly List<IInitialize> _initializes = new List<IInitialize>();

        public void Initialize()
        {
        }

        public void Dispose()
        {
            _methods.Clear();
            _initializes.Clear();
        }

        public void Setup(Link[] links)
        {
            // Cleared first so a repeated Setup replaces the list rather than adding duplicates.
            _initializes.Clear();
            foreach (var link in links)
            {
                var initialize = link.Instance as IInitialize;

                if (initialize != null)
                {
                    _initializes.Add(initialize);
                }
            }
        }

        public void Process(Link[] links)
        {
            foreach (var initializable in _initializes)
            {
                initializable.InitializeObject();
            }
        }
        public IEnumerable ProcessAsync(Link[] links)
        {
	        foreach (var initializable in _initializes)
            {
		        // Each object finishes all its steps before the next one starts.
		        foreach (var task in initializable.InitializeObjectAsync())
                {
                    yield return task;
                }
            }
        }
    }
}
