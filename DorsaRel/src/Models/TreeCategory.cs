/*
 * A node in a category tree with a name, a parent link and child categories. Setting Selected
 * pushes the same value down through every descendant.
 */
using System;
using System.Collections.ObjectModel;
using UtiFramework;

namespace DorsaRel.Models
{
    public class TreeCategory : ModelBase
    {
        private String _CategoryName;
        private TreeCategory _ParentCategory;

        private bool selected;

        /// <summary>
        /// Adding a child here does not set its ParentCategory, so callers pass the parent to the
        /// child's constructor.
        /// </summary>
        private ObservableCollection<TreeCategory> _SubCategories = new ObservableCollection<TreeCategory>();    
        
        public ObservableCollection<TreeCategory> SubCategories
        {
            get { return _SubCategories; }
        }
       
        public string CategoryName
        {
            get
            {
                return _CategoryName;
            }

            set
            {
                _CategoryName = value;
            }
        }

        public TreeCategory ParentCategory
        {
            get
            {
                return _ParentCategory;
            }

            set
            {
                _ParentCategory = value;
            }
        }

        public TreeCategory(string categoryName, TreeCategory parentCategory)
        {
            _CategoryName = categoryName;
            _ParentCategory = parentCategory;
        }

        public TreeCategory(string categoryName) : this(categoryName, null) { }


        public bool Selected
        {
            get
            {
                return selected;
            }

            // Each child's setter cascades further before this node notifies. A root with two
            // children, each holding one grandchild, fires five notifications, deepest first and
            // the root last. Parents are not updated when a child changes, and setting the same
            // value again still walks the whole subtree.
            set
            {
                selected = value;

                foreach (TreeCategory category in SubCategories)
                {
                    category.Selected = value;
                }

                NotifyPropertyChanged("Selected");
            }
        }
    }
}
