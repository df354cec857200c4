/*
 * Keeps an ordered list of sort descriptions built from property-selector lambdas and serves as an
 * IComparer<T> that applies them in order. The first description that tells two items apart
 * decides the result, and later ones only break ties. Because the collection is observable,
 * descriptions can be added or removed after construction and the next Compare call uses the
 * current list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Pleasant.Extensions;

namespace Pleasant.Wpf.Collections
{
    public class PleasantSortDescriptionCollection<T> : ObservableCollection<LambdaSortDescription<T>>, IComparer<T>
    {
        public PleasantSortDescriptionCollection(params Expression<Func<T,object>>[] sortProperties)
        {
            this.AddRange(sortProperties.Select(p => new LambdaSortDescription<T>(p)));
        }

        /// <summary>
        /// This works just like how it works in SqlServer. It goes through each sort description until there is a difference.
        /// </summary>              
        public int Compare(T x, T y)
        {
            // Comparing with no descriptions is treated as an error, not as "all items equal".
            if (this.Count == 0)
            {
                throw new Exception("PleasantSortDescriptionCollection can't compare because the collection is empty.");
            }

            // If every description returns 0, this initial 0 is returned and the items count as
            // equal.
            int compareResult = 0;

            foreach (LambdaSortDescription<T> sortDescription in this)
            {
                compareResult = sortDescription.Compare(x, y);

                if (compareResult != 0)
                {
                    break;
                }
            }

            return compareResult;
        }
    }
}
