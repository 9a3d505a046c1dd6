/*
 * Holds a per-type count dictionary under a lock and prints the managed heap size to the console
 * for debugging.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Utilities.Debug.Monitors
{
    public class ObjectMonitor
    {
        public Dictionary<Type, int> ObjectDictionary => _objectDictionary;

        private Dictionary<Type, int> _objectDictionary = new Dictionary<Type, int>();
        private readonly object _lockerDictionar = new object();

        public void AddObject(Type objectType)
        {
        }

        public void RemoveObject(Type objectType)
        {
        }

        /// <summary>
        /// Swaps in a fresh dictionary under the lock instead of clearing in place. A reference
        /// taken earlier from ObjectDictionary keeps its old contents.
        /// </summary>
        public void Clear()
        {
            Console.WriteLine("ObjectMonitor is creared");
            lock (_lockerDictionar)
            {
                _objectDictionary = new Dictionary<Type, int>();
            }
        }

        public void ShowMemoryInfoToConsole(string message = "")
        {
            // Passing false means no collection is forced first. Bytes become megabytes by
            // dividing twice by 1024, so 52428800 prints as 50 mb.
            long memory = GC.GetTotalMemory(false);
            if (string.IsNullOrWhiteSpace(message))
            {
                Console.WriteLine($"TotalMemory: {memory} ({memory / 1024f / 1024f} mb)");
            }
            else
            {
                Console.WriteLine($"[{message}] TotalMemory: {memory} ({memory / 1024f / 1024f} mb)");
            }
        }
    }
}
