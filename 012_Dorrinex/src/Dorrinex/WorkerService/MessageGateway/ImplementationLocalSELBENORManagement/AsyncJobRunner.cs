/*
 * Runs queued actions on one dedicated thread in rounds. Each round sleeps a second, moves every
 * queued job out under the lock, runs the jobs outside the lock, puts the ones that threw back
 * into the queue, then sleeps again. AddJob can be called from any thread. GetInstance creates the
 * single instance lazily, and its thread starts at construction.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement {
    // kindof singleton
    internal class AsyncJobRunner {
        private static AsyncJobRunner _instance;
        private readonly List<Action> _jobs = new List<Action>();
        private readonly Thread _thread;
        private volatile bool _pleaseStop;
        private Object _mylock = new Object();

        public static AsyncJobRunner GetInstance() {
            if (_instance == null) {
                _instance = new AsyncJobRunner();
            }
            return _instance;
        }

        private AsyncJobRunner() {
            // A new Thread is a foreground thread by default, so the process keeps running until
            // PleaseStop ends the loop.
            _thread = new Thread(ThreadBody);
            _thread.Start();
        }

        public void PleaseStop() {
            _pleaseStop = true;
        }

        public void AddJob(Action action) {
            lock (_mylock) {
                _jobs.Add(action);
            }
        }

        private void ThreadBody() {
            do {
                if (_pleaseStop) {
                    break;
                }
                Thread.Sleep(1000);
                if (_pleaseStop) {
                    break;
                }

                var tmpJobs = new List<Action>();
                var finishedJobs = new List<Action>();
                var failedJobs = new List<Action>();
                lock (_mylock) {
                    tmpJobs = new List<Action>(_jobs);
                    _jobs.Clear();
                }
                // A stop request is checked between steps; once it is seen, jobs not yet run in
                // this round and the failed ones are not put back into the queue.
                foreach (var tmpJob in tmpJobs) {
                    if (_pleaseStop) {
                        break;
                    }
                    try {
                        tmpJob();
                        finishedJobs.Add(tmpJob);
                    } catch (Exception) {
                        // A throwing job is retried in the next round, roughly two seconds later,
                        // with no limit on attempts.
                        failedJobs.Add(tmpJob);
                    }
                }

                if (_pleaseStop) {
                    break;
                }
                lock (_mylock) {
                    _jobs.AddRange(failedJobs);
                }
                if (_pleaseStop) {
                    break;
                }
                Thread.Sleep(1000);
            } while (!_pleaseStop);
        }
    }
}
