/*
 * Builds a tree of tasks through nested Begin and End calls and turns it into one composite task.
 * Add places a task under the active node. BeginQueued or BeginParallel opens a child group and
 * makes it active, and the matching End call returns to its parent, so the calls must be balanced.
 * Build converts the tree once and caches the result. Parallel groups become TaskParallel, while
 * queued groups and the root become TaskQueue.
 */
using Injection;
using System;
using System.Collections.Generic;
using System.Linq;
using Tasks;
using Traveling.Enumerators.Initial;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Enums.Network;
using DorbeRo.Managers;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Traveling.Services;

namespace Traveling.Enumerators
{
    public class TaskSequenceBuilder
    {
        /// <summary>
        /// Tree node. A leaf made by Add is Single and holds Task. Group nodes hold Children, and
        /// RootNode points to the parent that EndNode returns to.
        /// </summary>
        private class TaskNode
        {
            public enum Types { Parallel, Queued, Single }

            public Types Type { get; private set; }
            public TaskNode RootNode { get; private set; }
            public List<TaskNode> Children { get; private set; }
            public ITask Task { get; set; }

            public TaskNode(Types type, TaskNode rootNode = null)
            {
                Type = type;
                RootNode = rootNode;
                Children = new List<TaskNode>();
            }
        }

        private TaskNode _rootNode;
        private TaskNode _activeNode;
        private Task _result;

        public TaskSequenceBuilder()
        {
            // The root is typed Single but is built from its children, and because it is not
            // Parallel it becomes a TaskQueue.
            _rootNode = new TaskNode(TaskNode.Types.Single);
            _activeNode = _rootNode;
        }

        public void BeginQueued()
        {
            BeginNode(TaskNode.Types.Queued);
        }

        public void EndQueued()
        {
            EndNode();
        }

        public void BeginParallel()
        {
            BeginNode(TaskNode.Types.Parallel);
        }

        public void EndParallel()
        {
            EndNode();
        }

        public void Add(Task task)
        {
            var node = new TaskNode(TaskNode.Types.Single, _activeNode);
            node.Task = task;
            _activeNode.Children.Add(node);
        }

        private void BeginNode(TaskNode.Types type)
        {
            var node = new TaskNode(type, _activeNode);
            _activeNode.Children.Add(node);
            _activeNode = node;
        }

        private void EndNode()
        {
            // Ending at the root leaves no active node, after which Add or Begin throws
            // NullReferenceException.
            _activeNode = _activeNode.RootNode;
        }

        public Task Build()
        {
            // Once built, the cached task is returned on every call, and later Add or Begin calls
            // do not change it.
            if (_result == null)
            {
                _result = RecursiveBuildTasksFromGraph(_rootNode);
            }
            return _result;
        }

        private Task RecursiveBuildTasksFromGraph(TaskNode taskNode)
        {
            var tasks = new List<ITask>();
            for (var i = 0; i < taskNode.Children.Count; i++)
            {
                var node = taskNode.Children[i];
                // For example, Add(a), BeginParallel(), Add(b), Add(c), EndParallel() gives
                // TaskQueue[a, TaskParallel[b, c]]. An empty group becomes an empty composite.
                tasks.Add(node.Type == TaskNode.Types.Single ? node.Task : RecursiveBuildTasksFromGraph(node));
            }

            if (taskNode.Type == TaskNode.Types.Parallel)
            {
                return new TaskParallel(tasks);
            }
            return new TaskQueue(tasks);
        }
    }
}
