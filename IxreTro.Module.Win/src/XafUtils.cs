/*
 * XAF helpers that look up detail-view items by name or type, hold a shared
 * ModificationsController reference, and save a persistent object and commit its session, plus the
 * parent session when that session is nested.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace IxreTro.Module.Win {
	public static class XafUtils {
		/// <summary>
		/// The view must be a DetailView or the cast throws; a found item of another type yields
		/// null.
		/// </summary>
		public static T FindItem<T>(this View view, string name) where T : class {
			DetailView detailView = (DetailView)view;
			return detailView.FindItem(name) as T;
		}
		public static IList<T> GetItems<T>(this View view) where T : class {
			return ((DetailView)view).GetItems<T>();
		}
		public static DevExpress.ExpressApp.SystemModule.ModificationsController CommissionModificationsController { get; set; }

		public static void SaveAndCommitNested(this BaseObject bo) {
			bo.Save();
			bo.Session.CommitTransaction();
			// Committing a nested unit only passes the changes to its parent, so the parent is
			// committed as well.
			if (bo.Session is NestedUnitOfWork)
				((NestedUnitOfWork)bo.Session).Parent.CommitTransaction();
		}
	}
}
