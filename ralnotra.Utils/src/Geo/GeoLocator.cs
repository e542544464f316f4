using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ralnotra.Utils.Geo
{
    /// <summary>
    /// Geokodierungsdienste mit Hilfe von konfigurierbaren DataProvidern
    /// </summary>
    public static class GeoLocator
    {
        static List<IGeoDataProvider> geoDataProviders = new List<IGeoDataProvider>();

        /// <summary>
        /// Gibt an, ob der GeoLocator verfügbar ist. Ist diese Eigenschaft auf false gesetzt, so werden die Befehle, die Adressdaten holen, ignoriert.
        /// </summary>
        public static bool Enabled { get; set; }

        /// <summary>
        /// Wenn synchronized = true gesetzt wird, dann erfolgen alle Aufrufe synchron, d. h. der Thread der Caller-Funktion wird gehalten.
        /// Wenn false, dann wird dieser Thread nicht gehalten. Aufrufer muss dann selber in der (Main-)Einstiegsroutine die WorkStarted und WorkFinished-Events-Abfragen.
        /// </summary>
        public static bool Synchronized { get; set; }

        /// <summary>
        /// Registriert einen GeoLocation-Provider
        /// </summary>
        /// <param name="provider">Provider</param>
        public static void RegisterProvider(IGeoDataProvider provider)
        {
            if (!geoDataProviders.Contains(provider)) geoDataProviders.Add(provider);
        }
        /// <summary>
        /// Nimmt einen GeoLocation-Provider aus der Liste der registrierten Provider heraus
        /// </summary>
        /// <param name="provider">Provider</param>
        public static void UnregisterProvider(IGeoDataProvider provider)
        {
            if (geoDataProviders.Contains(provider)) geoDataProviders.Remove(provider);
        }

        #region WorkStarted-Event

        /// <summary>
        /// Wird aufgerufen, wenn irgendein Thread der Hintergrund-Verarbeitung mit der Ausführung beginnt.
        /// Falls Synchronized = false, so muss dieser Event vom Aufrufer abgefangen werden um die Hintergrundverarbeitung zu initialisieren.
        /// Falls Synchronized = true, dann ist dieser Event unnötig.
        /// </summary>
        public static event EventHandler<EventArgs> WorkStarted;
        private static void RaiseWorkStarted()
        {
            if (WorkStarted != null) WorkStarted(null, EventArgs.Empty);
        }

        #endregion

        #region WorkFinished-Event

        /// <summary>
        /// Wird aufgerufen, wenn alle Threads der Hintergrund-Verarbeitung mit der Ausführung fertig sind.
        /// Falls Synchronized = false, so muss dieser Event vom Aufrufer abgefangen werden um die Hintergrundverarbeitung zu terminerien. Falls Synchronized = true, dann ist 
        /// dieser Event unnötig.
        /// </summary>
        public static event EventHandler<EventArgs> WorkFinished;
        private static void RaiseWorkFinished()
        {
            if (WorkFinished != null) WorkFinished(null, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Scheduler der Fortsetzungen bei Synchronized = false: der Synchronisationskontext des Aufrufers, oder der Standard-Scheduler, falls der Aufrufer keinen hat.
        /// </summary>
        static TaskScheduler ContinuationScheduler
        {
            get { return System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default; }
        }

        #region AddressToCoordinates

        /// <summary>
        /// Ermittelt die Koordinaten einer Adresse und aktualisiert diese im Address-Objekt.
        /// </summary>
        /// <param name="address">Address-incl-Coordinates-Import</param>
        public static void AddressToCoordinates(IAddress address)
        {
            if (!Enabled || geoDataProviders.Count == 0) return;

            RaiseWorkStarted();

            var taskList = new List<System.Threading.Tasks.Task<CoordinateResultHelper>>();

            foreach (var provider in geoDataProviders)
            {
                var currentTask = Task<CoordinateResultHelper>.Factory.StartNew(() =>
                    {
                        try { return provider.AddressToCoordinates(address); }
                        catch { return null; }
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

                taskList.Add(currentTask);
            }

            var tasks = taskList.ToArray();

            if (Synchronized)
            {
                Task.WaitAll(tasks);
                ProcessAddressToCoordinatesResult(tasks, address);
            }
            else
            {
                var task = Task.Factory.ContinueWhenAll(tasks, (taskResults) => ProcessAddressToCoordinatesResult(taskResults, address), System.Threading.CancellationToken.None, TaskContinuationOptions.None, ContinuationScheduler);
            }
        }
        /// <summary>
        /// Ermittelt die Koordinaten einer skalaren Adressinformation (HTML-Form).
        /// </summary>
        /// <param name="singleLineAddress">Skalare Adressangabe</param>
        public static async Task<GeoCoordinate> AddressToCoordinates(string singleLineAddress)
        {
            if (!Enabled || geoDataProviders.Count == 0) return new GeoCoordinate();

            RaiseWorkStarted();

            var taskList = new List<System.Threading.Tasks.Task<CoordinateResultHelper>>();

            foreach (var provider in geoDataProviders)
            {
                var currentTask = Task<CoordinateResultHelper>.Factory.StartNew(() =>
                    {
                        try
                        {
                            return provider.AddressToCoordinates(singleLineAddress);
                        }
                        catch { return null; }     
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

                taskList.Add(currentTask);
            }

            var coordinate = await Task<GeoCoordinate>.Factory.ContinueWhenAll(taskList.ToArray(), (taskResults) =>
                {
                    var bestProvider =  taskResults.OfType<Task<CoordinateResultHelper>>()
                        .Where(r => !r.IsFaulted && r.Result != null && r.Result.Coordinate != null && !r.Result.Coordinate.IsEmpty)
                        .OrderByDescending(r => r.Result.Provider.GeoLocationQuality)
                        .ThenBy(i => i.Result.Coordinate.Approximation);
                    if (bestProvider.Count() == 0) return new GeoCoordinate();
                    return bestProvider.First().Result.Coordinate;
                });
            RaiseWorkFinished();
            return coordinate;
        }

        private static void ProcessAddressToCoordinatesResult(Task[] taskResults, IAddress address)
        {
            var bestResults = taskResults.OfType<Task<CoordinateResultHelper>>()
                        .Where(r => !r.IsFaulted && r.Result != null && r.Result.Coordinate != null && !r.Result.Coordinate.IsEmpty)
                        .OrderByDescending(r => r.Result.Provider.GeoLocationQuality);

            if (bestResults.Count() == 0) //keine sinnvolle Antwort von allen Providern
            {
                try
                {
                    address.CoordinateReliability = CoordinateReliability.Unresolvable;
                }
                catch { }
            }
            else if (bestResults.Count() == 1) //nur eine Antwort eines einzigen Providers kommt in Frage
            {
                var c = bestResults.First().Result.Coordinate;
                try
                {
                    address.SetCoordinates(c.Latitude, c.Longitude, c.Approximation ? CoordinateReliability.Approximation : CoordinateReliability.SingleSource);
                }
                catch { }
            }
            else if (bestResults.All(c => c.Result.Coordinate.Approximation) || address.DefinitionLevel != AddressDefinitionLevel.Precise) //alle Koordinatenangaben sind bloss Näherrungen - oder - die Angabe der Koordinaten ist auf der Grundlage einer schlechte Adressdefinition (Str. etc.) entstanden
            {
                var c = bestResults.First().Result.Coordinate;
                try
                {
                    address.SetCoordinates(c.Latitude, c.Longitude, CoordinateReliability.Approximation);
                }
                catch { }
            }
            else if (bestResults.Count(r => !r.Result.Coordinate.Approximation) == 1) //es existiert eine einzige nicht-approximative Angabe - der Rest sind Näherrungen
            {
                var c = bestResults.First(r => !r.Result.Coordinate.Approximation).Result.Coordinate;
                try
                {
                    address.SetCoordinates(c.Latitude, c.Longitude, CoordinateReliability.SingleSource);
                }
                catch { }
            }
            else //es existieren mehrere nicht-approximative Angaben - diese werden noch paarweise verglichen
            {
                var tempList = bestResults.Where(r => !r.Result.Coordinate.Approximation).ToList(); //tempList beinhaltet alle Ergebnisse, die nicht Approximativ und > 0 sind

                //für jede Koordinaten-Angabe wird gezählt, wie viele Angaben der anderen Provider < 10m entfernt sind (auffällige Angaben werden somit beim späteren Sortieren nach unten geschoben)
                foreach (var res in tempList)
                {
                    var identicalCount = tempList.Count(p => p != res && (res.Result.Coordinate.DistanceTo(p.Result.Coordinate) < 10));
                        
                    res.Result.IdenticalResultsCount = identicalCount;
                }

                var resultAddress = tempList
                    .OrderByDescending(p => p.Result.IdenticalResultsCount)
                    .ThenByDescending(p => p.Result.Provider.GeoLocationQuality)
                    .FirstOrDefault();

                var c = resultAddress.Result.Coordinate;
                try
                {
                    address.SetCoordinates(c.Latitude, c.Longitude, CoordinateReliability.MultiSource);
                }
                catch { }
            }
            RaiseWorkFinished();
        }

        #endregion

        #region CoordinatesToAddress

        /// <summary>
        /// Ermittelt Strasse, Hausnummer, Postleitzahl und Ort zu gegebenen Koordinaten und aktualisiert diese im Address-Objekt.
        /// </summary>
        /// <param name="address">Coordinates-Import-Address</param>
        /// <param name="synchronized">Optional, true = Die Abfragen werden synchron ausgeführt</param>
        public static void CoordinatesToAddress(IAddressCore address, bool synchronized = false)
        {
            if (!Enabled || geoDataProviders.Count == 0) return;

            RaiseWorkStarted();

            var taskList = new List<System.Threading.Tasks.Task<AddressResultHelper>>();

            foreach (var provider in geoDataProviders)
            {
                var currentTask = Task<AddressResultHelper>.Factory.StartNew(() =>
                    {
                        try { return provider.CoordinatesToAddress(address); }
                        catch { return null; }
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

                taskList.Add(currentTask);
            }

            var tasks = taskList.ToArray();

            if (synchronized || Synchronized)
            {
                Task.WaitAll(tasks);
                ProcessCoordinatesToAddressResult(tasks, address);
            }
            else
            {
                var task = Task.Factory.ContinueWhenAll(tasks, (taskResults) => ProcessCoordinatesToAddressResult(taskResults, address), System.Threading.CancellationToken.None, TaskContinuationOptions.None, ContinuationScheduler);
            }
        }

        private static void ProcessCoordinatesToAddressResult(Task<AddressResultHelper>[] tasks, IAddressCore address)
        {
            var bestResults = tasks
                        .Where(t => !t.IsFaulted && t.Exception == null && t.Result != null && t.Result.Success);

            //Ergebnisse Vergleichen

            //alle Ergebnisse durchlaufen
            foreach (var res in bestResults)
            {
                //Anzahl Ergebnissen, die mit aktuellen Ergebnis identisch sind. (CardinalityOfIdenticalResults)
                var identicalCount = bestResults.Count(p => p != res && (res.Result.NormalizedForm == p.Result.NormalizedForm));
                
                res.Result.IdenticalResultsCount = identicalCount;
            }

            //sortiert nach höchstem Detailgrad & höchsten Identischen Ergebnissen & GeoLocationQuality
            var bestResult = bestResults
                        .OrderByDescending(t => t.Result.NormalizedForm.Length)
                        .ThenByDescending(t => t.Result.IdenticalResultsCount)
                        .ThenByDescending(t => t.Result.Provider.GeoLocationQuality)
                        .Select(t => t.Result).FirstOrDefault();

            if (bestResult != null) //zurückgegebene Adresse wird ins Address-Objekt zurück geschrieben
            {
                if (address is IAddress)
                {
                    (address as IAddress).SetAddress(bestResult.ZipCode, bestResult.StreetName, bestResult.HouseNumber, bestResult.CityName, null);
                }
                else
                {
                    address.ZipCode = bestResult.ZipCode;
                    address.StreetName = bestResult.StreetName;
                    address.HouseNumber = bestResult.HouseNumber;
                    address.CityName = bestResult.CityName;
                }
            }
            else //loesche AddressDaten
            {
                if (address is IAddress)
                    (address as IAddress).SetAddress(null, null, null, null, null);
                else
                {
                    address.ZipCode = null;
                    address.StreetName = null;
                    address.HouseNumber = null;
                    address.CityName = null;
                }
            }

            RaiseWorkFinished();
        }
        
        #endregion

        #region GetAddressImage

        /// <summary>
        /// Ermittelt die Bilddateien der Gebäudeansicht (Straßen-View) einer Adresse, falls Provider vorhanden sind, die diese Konvertierung unterstützen.
        /// </summary>
        /// <param name="address">Importadresse</param>
        public static void GetAddressImage(IAddress address)
        {
            if (!Enabled || geoDataProviders.Count == 0) return;

            RaiseWorkStarted();

            var taskList = new List<System.Threading.Tasks.Task<ImageResultHelper>>();

            foreach (var provider in geoDataProviders.Where(p => p.AddressImageQuality > 0))
            {
                var currentTask = Task<ImageResultHelper>.Factory.StartNew(() =>
                    {
                        try { return provider.GetAddressImage(address); }
                        catch { return null; }
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

                taskList.Add(currentTask);
            }

            var tasks = taskList.ToArray();

            if (Synchronized || tasks.Length == 0)
            {
                Task.WaitAll(tasks);
                ProcessGetAddressImageResult(tasks, address);
            }
            else
            {
                var task = Task.Factory.ContinueWhenAll(tasks, (taskResults) => ProcessGetAddressImageResult(taskResults, address), System.Threading.CancellationToken.None, TaskContinuationOptions.None, ContinuationScheduler);
            }
        }

        private static void ProcessGetAddressImageResult(Task<ImageResultHelper>[] taskResults, IAddress address)
        {
            var bestResults = taskResults.Where(r => r.Result != null && r.Result.Image != null).OrderByDescending(t => t.Result.Provider.AddressImageQuality);

            var first = bestResults.FirstOrDefault();
            try
            {
                if (first != null)
                {
                    address.Image = first.Result.Image;
                    address.ImageConfirmation = AddressImageConfirmation.Unknown;
                }
                else
                {
                    address.Image = null;
                    address.ImageConfirmation = AddressImageConfirmation.NoImage;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Error in GeoLocator.ProcessGetAddressImageResult: " + ex.Message);
            }

            RaiseWorkFinished();
        }
       
        #endregion

        #region GetDrivingInfos

        /// <summary>
        /// Gibt fahrbezogene Infos von Start und aus.
        /// </summary>
        /// <param name="start">Startposition</param>
        /// <param name="destination">Zielposition</param>
        /// <returns>Fahrdaten</returns>
        public static DrivingInfos GetDrivingInfos(IAddressCore start, IAddressCore destination)
        {
            if (!Enabled || geoDataProviders.Count == 0) return null;

            RaiseWorkStarted();

            var taskList = new List<System.Threading.Tasks.Task<DrivingInfos>>();

            foreach (var provider in geoDataProviders)
            {
                var currentTask = Task<DrivingInfos>.Factory.StartNew(() =>
                    {
                        try { var d = provider.GetDrivingInfos(start, destination); if (d != null) d.Provider = provider; return d; }
                        catch { return null; }
                    }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

                taskList.Add(currentTask);
            }

            Task.WaitAll(taskList.ToArray());

            var best = taskList.Where(t => !t.IsFaulted && t.Result != null)
                   .OrderByDescending(t => t.Result.Provider.GeoLocationQuality)
                   .Select(r => r.Result);

            RaiseWorkFinished();

            return best.FirstOrDefault();
        }

        #endregion
    }
}
