/*
 * Game context with no parent that installs a thread environment and four extensions in its
 * constructor.
 */
using MVC.Unity;
using Context;
using MVC;
using Environments;
using MVC.Extensions;
using UnityEngine;
using MVC.MVCContext;
using Tasks;

namespace MVC
{
    public class BaseGameContext : MVCContext.MVC.MVCContext
    {
        public BaseGameContext() : base(null)
        {
            // ThreadEnvironment is neither an extension nor a processor, so it becomes a link; it
            // records the thread that constructs this context.
            Install(
                new ThreadEnvironment(),
                new TimerExtension(),
                new TaskExtension(),
                new PrefabManagerExtension(),
                new StateExtensions()
                );
        }
    }
}
