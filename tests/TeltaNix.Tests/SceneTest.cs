using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The scripts keep statics and singletons
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaNix.Tests
{
    // Each test builds its scene here and reads the log; the scene is destroyed after it
    public abstract class SceneTest : IDisposable
    {
        readonly List<GameObject> objects = new List<GameObject>();
        readonly TextWriter output = Console.Out;
        readonly TextWriter error = Console.Error;
        protected readonly StringWriter log = new StringWriter();

        protected SceneTest()
        {
            Console.SetOut(log);
            Console.SetError(log);
        }

        // Inactive, as a scene holds it while loading, so fields are set before Awake
        protected GameObject Make(string name)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.SetActive(false);
            objects.Add(gameObject);
            return gameObject;
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.RunFrame();
            }
        }

        // Runs frames until done, for reads that finish on another thread
        protected static void Until(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                PlayerLoop.RunFrame();
                Thread.Sleep(1);
            }
        }

        public void Dispose()
        {
            foreach (GameObject gameObject in objects)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            Console.SetOut(output);
            Console.SetError(error);
        }
    }
}
