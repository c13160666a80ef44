/*
 * A sortable binding list of PR records with a shared static instance. Each constructor stores
 * itself as PRs, and reading PRs before any construction loads the list from the linear mark data
 * manager.
 */
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.Shared.OM;
using System;
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System.Linq;

namespace VELVATEC.Roadsoft.PavementMark.TempObjectsFromRS
{
    public class PRSortableBindingList : SortableBindingList<PR>
    {
        private static PRSortableBindingList _PRs;
        public PRSortableBindingList() { _PRs = this; }
        public PRSortableBindingList(IList<PR> items) : base(items) { _PRs = this; }
        /// <summary>
        /// DAL.OMDAL must be set on the first read. Later reads return the cached or most recently
        /// constructed list.
        /// </summary>
        public static PRSortableBindingList PRs { get { return _PRs ?? (_PRs = PavementMark.OM.Linear.DAL.OMDAL.LinearMarkDataManager.GetLinearMarkPRNoData()); } }

        public PR GetByPR(int prno)
        {
            // Returns null when no PR has that number.
            return this.FirstOrDefault(pr => pr.PRNo.Equals(prno));
        }

        public bool Contains(int prno)
        {
            return this.Any(pr => pr.Equals(prno));
        }
    }
}
