/*
 * Keeps a static list of phone data providers, runs each lookup against all of them in parallel
 * and merges their entries into one list. WorkStarted and WorkFinished are raised before and after
 * each lookup with a null sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ralnotra.Utils.Phone
{
    public static class PhoneBook
    {
        private static List<PhoneDataProvider> phoneProviders = new List<PhoneDataProvider>();

        public static void RegisterProvider(PhoneDataProvider provider)
        {
            // Contains relies on the provider's Equals, so registering the same instance twice
            // keeps one copy.
            if (!phoneProviders.Contains(provider)) phoneProviders.Add(provider);
        }

        public static void UnregisterProvider(PhoneDataProvider provider)
        {
            if (phoneProviders.Contains(provider)) phoneProviders.Remove(provider);
        }

        public static event EventHandler<EventArgs> WorkStarted;

        public static event EventHandler<EventArgs> WorkFinished;

        public static IList<PhoneBookEntry> GetEntriesByPhone(string normalizedPhone)
        {
            if (WorkStarted != null) WorkStarted(null, EventArgs.Empty);

            var searchTasks = new List<Task<IList<PhoneBookEntry>>>();

            foreach (var provider in phoneProviders)
            {
                // Each provider runs on its own task and any exception becomes a null result, so
                // one failing provider cannot stop the others or the WaitAll.
                var t = Task<IList<PhoneBookEntry>>.Factory.StartNew(delegate () {
                    try
                    {
                        return provider.GetEntriesByPhone(normalizedPhone);
                    }
                    catch
                    {
                        return null;
                    }
                });
                searchTasks.Add(t);
            }
            Task.WaitAll(searchTasks.ToArray());

            var output = new List<PhoneBookEntry>();
            // Results are concatenated in registration order without sorting or duplicate removal;
            // with no providers the list is empty.
            foreach (var t in searchTasks.Where(t => ((t.Result != null) && !t.IsFaulted)))
            {
                output.AddRange(t.Result);
            }

            if (WorkFinished != null) WorkFinished(null, EventArgs.Empty);

            return output;
        }

    }


    public abstract class PhoneDataProvider
    {
        public PhoneDataProvider(int providerQuality)
        {
            ProviderQuality = providerQuality;
        }

        /// <summary>
        /// The shown providers copy this value into each returned entry's Quality.
        /// </summary>
        public int ProviderQuality { get; set; }

        /// <summary>
        /// Returns possibly multiple entries for a phone search.
        /// </summary>
        /// <param name="normalizedPhone">Normalized phone (+41xy... format).</param>
        /// <returns></returns>
        public abstract IList<PhoneBookEntry> GetEntriesByPhone(string normalizedPhone);
    }
}
