/*
 * Runs one search text over every model class flagged GlobalSearchEnabled and hands back a nested
 * list-view frame for each class that found something. The constructor picks the classes once and
 * builds a GlobalSearchOption for each of them. Callers may change an option's Search and
 * IncludeInactive values before calling SearchAsync. SearchAsync starts one long-running task per
 * selected option, and each task builds its own object space and filtered CollectionSource off the
 * calling thread. A continuation on the caller's synchronization context turns each result into a
 * frame, and the shared taskCount makes finishedMethod fire after the last search.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Filtering;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Model;
using System.Linq;

namespace FENNELIX.Base.GlobalSearch
{
    public class GlobalSearchController
    {
        private XafApplication _Application;
        private IList<IXPPModelClass> classNodes;
        private List<GlobalSearchOption> _SearchOptions;
        private int taskCount;

        public GlobalSearchController(XafApplication application)
        {
            _SearchOptions = new List<GlobalSearchOption>();
            _Application = application;
            // The class list is fixed here. RefreshSearchOptions rebuilds options only from this
            // list, so model changes made after construction are not picked up.
            classNodes = _Application.Model.BOModel.GetNodes<IModelClass>().OfType<IXPPModelClass>().Where( i => i.GlobalSearchEnabled ).ToList();
            RefreshSearchOptions();

        }

        public void RefreshSearchOptions()
        {
            // Clearing first throws away any Search or IncludeInactive choices, resetting every
            // option to its defaults.
            _SearchOptions.Clear();
            foreach (var classNode in classNodes)
            {
                var modelClassNode = classNode as IModelClass;
                var option = new GlobalSearchOption();
                option.Icon = ImageLoader.Instance.GetImageInfo(modelClassNode.ImageName).Image;
                option.ObjectType = CaptionHelper.GetClassCaption(modelClassNode.Name);
                option.SupportsActiveFlag = !string.IsNullOrEmpty(classNode.GlobalSearchActiveCriteria);
                option.ModelClassNode = classNode;
                // A class with an active criteria starts out hiding inactive records. A class
                // without one has nothing to filter, so it counts as including them.
                if (option.SupportsActiveFlag)
                {
                    option.IncludeInactive = false;
                }
                else
                {
                    option.IncludeInactive = true;
                }
                option.Search = true;
                _SearchOptions.Add(option);
            }
        }
        public bool Active
        {
            get { return classNodes.Count > 0; }
        }
        public IList<GlobalSearchOption> SearchOptions
        {
            get { return _SearchOptions; }
        }
        /// <summary>
        /// Must be called on a thread with a synchronization context, such as the UI thread,
        /// because every continuation is scheduled there. Continuations are posted to that context,
        /// so none runs before this loop returns. With three selected options, taskCount reaches 3
        /// first, and the third continuation to finish brings it to 0 and calls finishedMethod.
        /// </summary>
        public void SearchAsync(string searchText, Action<Frame> showResultsFrameMethod, Action finishedMethod)
        {
            taskCount = 0;
            foreach (var option in this.SearchOptions.Where(i=>i.Search))
            {
                var task = Task<CollectionSource>.Factory.StartNew(() => GetCollectionSource(option, searchText), TaskCreationOptions.LongRunning);
                var continueTask = task.ContinueWith(a => PrepareAndPassResultsFrame(a.IsFaulted ? null : a.Result, option.ModelClassNode.SearchResultsListView.Id, showResultsFrameMethod, finishedMethod), TaskScheduler.FromCurrentSynchronizationContext());
                taskCount++;
            }
        }
        private object PrepareAndPassResultsFrame(CollectionSource collectionSource, string listViewId, Action<Frame> showResultsFrameMethod, Action finishedMethod)
        {
            // Non-empty results are passed on together with their object space. Empty ones are
            // disposed here because nothing else holds them. A failed search brings none, and is
            // counted like an empty one.
            if (collectionSource?.GetCount() > 0)
            {
                Frame frame = _Application.CreateFrame(TemplateContext.NestedFrame);
                frame.CreateTemplate();
                var listView = _Application.CreateListView(listViewId, collectionSource, false);
                frame.SetView(listView);
                // All controllers are switched off under the GlobalSearch key to keep the results
                // frame bare. ListViewProcessCurrentObjectController is then switched back on, so
                // opening a row still works.
                frame.SetControllersActive("GlobalSearch", false);
                var processCurrentObjectController = frame.GetController<ListViewProcessCurrentObjectController>();
                processCurrentObjectController.Active["GlobalSearch"] = true;
                showResultsFrameMethod.Invoke(frame);
            }
            else
            {
                collectionSource?.ObjectSpace.Dispose();
                collectionSource?.Dispose();
            }
            taskCount--;
            if (taskCount == 0)
            {
                finishedMethod.Invoke();
            }
            return null;
        }

        private CollectionSource GetCollectionSource(GlobalSearchOption option, string searchText)
        {
            var typeInfo = (option.ModelClassNode as IModelClass).TypeInfo;
            var searchCriteriaBuilder = new SearchCriteriaBuilder(typeInfo);
            searchCriteriaBuilder.SearchText = searchText;
            searchCriteriaBuilder.FillSearchProperties();
            CriteriaOperator finalCriteria = searchCriteriaBuilder.BuildCriteria();
            // The active criteria is ANDed on only when the class has one and the user chose to
            // leave inactive records out.
            if (option.SupportsActiveFlag && !option.IncludeInactive)
            {
                finalCriteria = CriteriaOperator.And(finalCriteria, CriteriaOperator.Parse(option.ModelClassNode.GlobalSearchActiveCriteria));
            }
            // Each search gets its own object space. It stays with the collection source and is
            // disposed by PrepareAndPassResultsFrame when nothing is found.
            var objectSpace = _Application.CreateObjectSpace();
            var collectionSource = new CollectionSource(objectSpace, typeInfo.Type, true)
            {
                Criteria =
                {
                    ["GlobalSearch"] = finalCriteria
                }
            };
            // Do this to cause the lazy proppgation.
            collectionSource.GetCount(); 
            return collectionSource;

        }

        public static GlobalSearchController Instance { get; set; }
    }
}
