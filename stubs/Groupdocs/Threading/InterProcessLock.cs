// Stand-in for the platform's Groupdocs.Threading: a lock on a file path held across threads
// and processes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Groupdocs.Threading
{
    /// <summary>
    /// Holds a lock named after a file path from construction until disposal; the constructor
    /// waits while another holder has it. Threads of a process wait on a shared set of held
    /// names; processes wait on a range lock of a file in the temporary folder.
    /// </summary>
    public sealed class InterProcessLock : IDisposable
    {
        private static readonly HashSet<string> Held = new HashSet<string>();

        private readonly string lockPath;
        private FileStream lockFile;

        /// <summary>
        /// Waits for the lock of a file path and takes it.
        /// </summary>
        /// <param name="filePath">The path the lock is named after.</param>
        public InterProcessLock(string filePath)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(filePath)));
                lockPath = Path.Combine(Path.GetTempPath(), "gd-" + BitConverter.ToString(hash).Replace("-", string.Empty) + ".lock");
            }

            lock (Held)
            {
                while (!Held.Add(lockPath))
                {
                    Monitor.Wait(Held);
                }
            }

            // Only this thread of the process opens the file now: closing another handle of it
            // would drop the process's range lock.
            lockFile = new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            while (true)
            {
                try
                {
                    lockFile.Lock(0, 1);
                    return;
                }
                catch (IOException)
                {
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Releases the lock.
        /// </summary>
        public void Dispose()
        {
            if (lockFile == null)
            {
                return;
            }

            lockFile.Dispose();
            lockFile = null;
            lock (Held)
            {
                Held.Remove(lockPath);
                Monitor.PulseAll(Held);
            }
        }
    }
}
