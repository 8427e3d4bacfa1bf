/*
 * Entry point that builds a tree of tasks from iterators, then a thread-pool worker creates and
 * initializes a BaseGameContext and, once a second, ticks it, prints the tick count and queues the
 * same task tree on the context's ITaskScheduler, while the main thread waits for the console
 * command "e" to exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using MVC;
using Tasks;

namespace MVCContext
{
    class Program
    {
        static int frame = 0;

        static IEnumerator Do1() { yield return 1; }
        /// <summary>
        /// Do1 yields one value, Do2 three TaskNextTick objects and Do3 a value followed by one
        /// TaskNextTick.
        /// </summary>
        static IEnumerator Do2() { yield return new TaskNextTick(); yield return new TaskNextTick();  yield return new TaskNextTick(); }
        static IEnumerator Do3() { yield return 1; yield return new TaskNextTick(); }

        static void Main(string[] args)
        {
            var action1 = new Task(Do1(),TaskThreadExecute.Main);
            action1.Complete += delegate(ITask task) { };
            
            
            var action2 = new Task(Do2(),TaskThreadExecute.Main);
            action2.Complete += delegate(ITask task) { };
            
            // taskA groups action1 and action2, and taskQAll below groups taskA with taskB, so
            // taskQAll contains both.
            var taskA = new TaskQueue(action1, action2);
            taskA.Complete += delegate(ITask task)
			               {
			               };
		    var taskB = new Task(Do3(),TaskThreadExecute.Main);
            	
            var taskQAll = new TaskQueue(taskA,taskB);
            taskQAll.Complete += delegate(ITask task)
			               {
			               };
			
			
			
            ThreadPool.QueueUserWorkItem(o =>
			                             {
				                             var context = new BaseGameContext();
				                             context.Initialize();
			                               
				                             var tick = context.Get<ITick>();
				                             var t = 0;
				                             while (true)
				                             {
					                            
					                             tick.Tick();
					                             t++;
					                             Console.WriteLine("Tick:"+t);
					                             Thread.Sleep(1000);
					                             frame++;
					                             // The same taskQAll instance is queued again on
					                             // every pass of the loop.
					                             context.Get<ITaskScheduler>().QueueTask(taskQAll);
				                             }
			                             });
			
			
            while (true)
            {
                var cm = Console.ReadLine();
                switch (cm)
                {
                    case "e":
                        // Returning ends Main; the worker runs on a thread-pool thread, which is a
                        // background thread, so it does not keep the process alive.
                        return;
                } 
            }
           
        }
    }
}
