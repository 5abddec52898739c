using UtiFramework;



namespace DorsaRel.Models
{
    /// <summary>
    /// ToolBar Item for Navigation inside the Window
    /// </summary>
    public sealed class ToolbarItem : ModelBase
    {
        #region [------Variables ----]

        /// <summary>
        /// Strings start empty rather than null, so bindings see "" until set.
        /// </summary>
        private string title = string.Empty; // Item title bar
        private string imagePath = string.Empty; // Item image
        private bool isSelected; // indicate if the item is selected

        #endregion

        #region [------- Getter/Setter Properties -------]

        /// <summary>
        /// Gets/Sets Item Title
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets/Sets Image Path
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                NotifyPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Gets/Sets IsSelected
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        #endregion
    }
}
