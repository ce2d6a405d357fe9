/*
 * Runs queued delegates one at a time on a single background thread that the first Add starts; the
 * thread takes one task, sleeps 1 ms and repeats until Stop clears Running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace MDBinterfaceBusiness {
    public class TaskQueue {

        Queue Tasks = Queue.Synchronized(new Queue());
        bool Running = false;
        Thread thread;
        public void Add(Sub s) {
            Tasks.Enqueue(s);
            // The lock ensures that concurrent first Adds start only one thread.
            lock (Tasks.SyncRoot) {
                if (thread == null)
                    Start();
            }
        }

        public void ExecuteNext() {
            if (Tasks.Count > 0) {
                try {
                    ((Sub)Tasks.Dequeue())();
                } catch (System.Exception e) {
                    System.Console.WriteLine(e);
                }
            }
        }

        public void Start() {
            Running = true;
            thread = new Thread(delegate () {
                while (Running) {
                    ExecuteNext();
                    Thread.Sleep(1);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop() {
            Running = false;
        }

    }
}
