/*
 * Builds the main window's navigation. Each module gets a toolbar item and a factory in views that
 * creates its view. The factory registers the view's DataContext with ViewModelFactory under the
 * module's key. Selecting a toolbar item, or a "ChangeViewMessage" sent through the shared
 * Mediator, calls Show. Show marks the matching toolbar item, turns the live process timer on or
 * off, and swaps CurrentView. messageModules maps each message key to the title of the toolbar
 * item to highlight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using UtiFramework;
using DorsaRel.Models;
using DorsaRel.Services;
using DorsaRel.Util;
using DorsaRel.Views;
using GarbeZo.ViewModels;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Main window: a toolbar item per module, the selected module's view, and the switch to the
    /// screen named by a "ChangeViewMessage" ("cleaner", "defrag", "clickone", "scanner").
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private ObservableCollection<ToolbarItem> toolbarItems = new ObservableCollection<ToolbarItem>();
        private Dictionary<string, Func<UserControl>> views = new Dictionary<string, Func<UserControl>>();
        private Dictionary<string, string> messageModules = new Dictionary<string, string>();
        private ToolbarItem selectedItem;
        private UserControl currentView;

        public MainWindowViewModel()
        {
            // The first module added becomes toolbarItems[0], which the constructor selects at the
            // end. Each lambda receives the key that AddModule settles on.
            AddModule(GarbezoViewModelConstants.DASHBOARD, "dashboard", "tip.png", k => ViewFactory.GetView<DashboardView, DashboardViewModel>(k));
            AddModule(GarbezoViewModelConstants.ONE_CLICK, "clickone", "tip.png", k => ViewFactory.GetView<ClickOneView, OneClickViewModel>(k));
            AddModule(GarbezoViewModelConstants.CLEANER, "cleaner", "Window Search.png", k => ViewFactory.GetView<CleanerView, CleanerViewModel>(k));
            AddModule(GarbezoViewModelConstants.REG_SCANNER, "scanner", "Display Search.png", k => ViewFactory.GetView<RegScannerView, RegScannerViewModel>(k));
            AddModule(GarbezoViewModelConstants.REGISTRY_COMPACTED, "defrag", "Folder 1 Windows.png", k => ViewFactory.GetView<RegCompactView, RegCompactViewModel>(k));
            AddModule(GarbezoViewModelConstants.TWEAK, null, "tip.png", k => ViewFactory.GetView<TweakView, TweakViewModel>(k));
            AddModule(GarbezoViewModelConstants.SYSTEM_INFO, null, "tip.png", k => ViewFactory.GetView<SystemInfoView, SystemInfoViewModel>(k));
            AddModule(GarbezoViewModelConstants.LIVE_PROCESSOR, null, "tip.png", k => ViewFactory.GetView<LiveProcessView, LiveProcessViewModel>(k));
            AddModule(GarbezoViewModelConstants.DUPLICATE_FILE_REMOVER, null, "tip.png", k => ViewFactory.GetView<DuplicateRemoverView, DuplicateRemoveViewModel>(k));
            AddModule(GarbezoViewModelConstants.PORT_SCANNER, null, "tip.png", k => ViewFactory.GetView<PortScannerView, PortScannerViewModel>(k));
            AddModule(GarbezoViewModelConstants.FILE_COMPARATOR, null, "tip.png", k => ViewFactory.GetView<FileCompareView, FileCompareViewModel>(k));
            AddModule(GarbezoViewModelConstants.STARTUP_MANAGER, null, "tip.png", k => ViewFactory.GetView<StartUpMgrView, StartUpMgrViewModel>(k));
            AddModule(GarbezoViewModelConstants.UNINSTALLER, null, "tip.png", k => ViewFactory.GetView<UninstallView, UninstallViewModel>(k));
            AddModule(GarbezoViewModelConstants.RESTORE, null, "tip.png", k => ViewFactory.GetView<RestoreView, RestoreViewModel>(k));
            // The dashboard's defrag job opens the defrag screen over the same view model.
            views["defrag"] = () => Register(ViewFactory.GetView<RegDefragView, RegCompactViewModel>("defrag"), "defrag");

            // The handler goes on the Mediator shared by all view models, so a "ChangeViewMessage"
            // sent from any of them reaches this window.
            ViewModelBase.Mediator.Register<string>("ChangeViewMessage", ChangeView);
            // Shows the first module at startup through the setter, which builds its view and
            // registers its view model.
            SelectedItem = toolbarItems[0];
        }

        public ObservableCollection<ToolbarItem> ToolbarItems
        {
            get { return toolbarItems; }
        }

        public ToolbarItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // A null value is ignored. The field is not set here; Show sets it to the item
                // whose title matches. A title missing from views throws KeyNotFoundException.
                if (value != null)
                {
                    Show(value.Title, views[value.Title]());
                }
            }
        }

        public UserControl CurrentView
        {
            get { return currentView; }
            set { currentView = value; NotifyPropertyChanged("CurrentView"); }
        }

        /// <summary>
        /// key is the name a dashboard job sends; the module's toolbar item is selected with it.
        /// </summary>
        public void ChangeView(string key)
        {
            // A key that AddModule never stored as a separate key has no messageModules entry and
            // throws KeyNotFoundException. For "defrag", the view replaced in the constructor is
            // shown, but the toolbar highlights the compacted-registry item.
            Show(messageModules[key], views[key]());
        }

        /// <summary>
        /// key is the registry key the module's view model has or is given (the title when null), so
        /// that later requests find the same view model.
        /// </summary>
        private void AddModule(string title, string key, string image, Func<string, UserControl> view)
        {
            // Modules added with a null key are registered under their title and can be reached
            // only from the toolbar.
            key = key ?? title;
            toolbarItems.Add(new ToolbarItem() { Title = title, ImagePath = "/GarbeZo;component/Images/" + image });
            // The factory runs on every selection, so each display registers the view model of the
            // view it gets under key, replacing the earlier registration.
            views[title] = () => Register(view(key), key);
            if (key != title)
            {
                // Both names point to the same factory, so messages and the toolbar build the same
                // view until an entry is replaced.
                views[key] = views[title];
                messageModules[key] = title;
            }
        }

        private static UserControl Register(UserControl view, string key)
        {
            // Every module view's DataContext must be a ViewModelBase, or this cast throws.
            ViewModelFactory.Init((ViewModelBase)view.DataContext, key);
            return view;
        }

        private void Show(string module, UserControl view)
        {
            foreach (ToolbarItem item in toolbarItems)
            {
                // If no title matches, every item is unmarked and selectedItem keeps its earlier
                // value.
                item.IsSelected = item.Title == module;
                if (item.IsSelected)
                {
                    selectedItem = item;
                }
            }
            NotifyPropertyChanged("SelectedItem");
            // The timer keeps ticking, but the chart refreshes only while the live process module
            // is shown.
            LiveProcessTimer.GetInstance().Running = module == GarbezoViewModelConstants.LIVE_PROCESSOR;
            CurrentView = view;
        }
    }
}
