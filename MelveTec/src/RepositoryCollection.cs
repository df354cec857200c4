using SelviTia.Support.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MelveTec
{
	/// <summary>
	/// Provides an in-memory collection that represents a set of rows in the MelveTec.
	/// This collection exposes eager loaded objects within the IRepositoryCollection Collection <T>.
	/// </summary>
	public class RepositoryCollection<T> :  ObservableList<T>, IRepositoryCollection  where T:class
	{
		/// <summary>
		/// Rows present at load or the last Save; anything missing now is deleted on the next Save.
		/// </summary>
		private HashSet<T> _OriginalElements;

		private DataRepository _Repository;

		public RepositoryCollection(DataRepository repository, IEnumerable<T> startingElements)
			: base(startingElements)
		{
			_Repository = repository;
			_OriginalElements = new HashSet<T>(startingElements);
		}

        public void Save()
        {
            
            // Snapshot of current rows; it becomes the new baseline after saving.
            HashSet<T> tempHashSet = new HashSet<T>(this);

            //Deleted the removed rows
            foreach (var elem in _OriginalElements)
            {
                if (!tempHashSet.Contains(elem))
                {
                    _Repository.Delete<T>(elem);
                }
            }

            // Every current row is passed to Save, new or existing.
            foreach (var elem in this)
            {
                //The save method only saves the modified rows
                _Repository.Save<T>(elem);
            }

            _OriginalElements = tempHashSet;
        }

	    public void SaveAndFlush ()
	    {
	      Save();
        
        //We need to Flush here because commits to the database might be based 
        //on data that was commited in a previous Save.
        _Repository.Flush();
	    }


	}
		
}
