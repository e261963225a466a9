/*
 * Runs path searches on one low-priority background thread. FindPath queues an entity id and
 * stores a request with no path. The worker wakes every 20 ms, takes one id and calls that
 * entity's navigator CreatePathTo outside the lock. It then stores the result, or drops the
 * request if no path came back. GetPath hands a finished request over once and removes it, and
 * pathDescriptions is the lock for both collections.
 */
using UnityEngine;
using System.Threading;
using System;
using System.Collections.Generic;

public class PathFinderThread
{
    public struct PathDescr
    {
        public PathFollower path;
        public float speed;
        public Vector3 target;
        public LivingEntity entity;
        public EntityAITask aiTask;

        public PathDescr(LivingEntity _entity, Vector3 _target, PathFollower _path, float _speed, EntityAITask _aiTask)
        {
            path = _path;
            speed = _speed;
            target = _target;
            entity = _entity;
            aiTask = _aiTask;
        }

        /// <summary>
        /// GetPath returns Empty when nothing is ready, and its path is null.
        /// </summary>
        public static PathDescr Empty = new PathDescr(null, Vector3.zero, null, 0f, null);
    }

    private bool isRunning;
    private World world;
    private Queue<int> entityQueue = new Queue<int>();
    private Dictionary<int, PathDescr> pathDescriptions = new Dictionary<int, PathDescr>();

    /// <summary>
    /// Set by the constructor; PathNavigator.IsIdle reads it, so an instance must exist before
    /// navigators are queried.
    /// </summary>
    public static PathFinderThread Instance;

    public PathFinderThread(World _world)
    {
        Instance = this;
        world = _world;
    }

    public void StartWorkerThreads()
    {
        isRunning = true;

        Thread thread = ThreadMaster.Create("thread_Pathfinder", new ThreadStart(ThreadLoop));
        thread.Priority = ThreadPriority.Lowest;
        thread.Start();
    }

    public void StopWorkerThreads()
    {
        isRunning = false;

        // Gives the loop, which sleeps 20 ms per pass, time to see the cleared flag; the thread is
        // not joined.
        Thread.Sleep(40);
    }

    private void ThreadLoop()
    {
        while (isRunning)
        {
            try
            {
                Thread.Sleep(20);

                if (entityQueue.Count == 0)
                {
                    continue;
                }

                PathDescr descr = PathDescr.Empty;
                lock (pathDescriptions)
                {
                    if (entityQueue.Count > 0)
                    {
                        int entityId = entityQueue.Dequeue();
                        // An id with no stored request, for example one already collected by
                        // GetPath, is skipped.
                        if (!pathDescriptions.ContainsKey(entityId))
                        {
                            continue;
                        }
                        descr = pathDescriptions[entityId];
                    }
                }
                descr.path = descr.entity.getNavigator().CreatePathTo(descr.target.x, descr.target.y, descr.target.z);
                lock (pathDescriptions)
                {
                    // With no path found the request ends, so the entity is no longer waiting.
                    if (descr.path == null)
                    {
                        pathDescriptions.Remove(descr.entity.EntityId);
                    }
                    else
                    {
                        pathDescriptions[descr.entity.EntityId] = descr;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged, and the loop keeps running for later requests.
                Debug.LogError("Exception in 'PathFinderThread' thread: " + e.Message);
                Debug.LogError(e.StackTrace);
            }
        }

        Debug.Log("Exited thread_Pathfinder");
    }

    public bool IsCalculatingPath(int _entityId)
    {
        lock (pathDescriptions)
        {
            return pathDescriptions.ContainsKey(_entityId);
        }
    }

    public void FindPath(LivingEntity _entity, Vector3 _target, float _speed, EntityAITask _aiTask)
    {
        lock (pathDescriptions)
        {
            entityQueue.Enqueue(_entity.EntityId);
            // Calling again for the same entity replaces its request, so the newest target and
            // task win, and the id may then be queued twice.
            pathDescriptions[_entity.EntityId] = new PathDescr(_entity, _target, null, _speed, _aiTask);
        }
    }

    public PathDescr GetPath(int _entityId)
    {
        lock (pathDescriptions)
        {
            PathDescr descr;
            // A request whose path is still null stays stored, so IsCalculatingPath keeps
            // reporting true while the caller polls.
            if (pathDescriptions.TryGetValue(_entityId, out descr) && descr.path != null)
            {
                pathDescriptions.Remove(_entityId);
                return descr;
            }
        }
        return PathDescr.Empty;
    }
}
