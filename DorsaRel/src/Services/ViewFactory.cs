/*
 * Caches one UserControl per view type for the life of the process. The first request for a view
 * type creates the view and its view model, sets the view model as the view's DataContext and
 * stores the view. Later calls return that same instance. Both overloads share the cache, so
 * whichever overload runs first for a view type fixes its DataContext.
 */
using System;
using System.Collections.Generic;
using UtiFramework;
using System.Windows.Controls;
using DorsaRel.ViewModels;
using DorsaRel.Views;
using DorsaRel.Windows;

namespace DorsaRel.Services
{
    public static class ViewFactory
    {
        /// <summary>
        /// Keyed by view type only, so two requests for the same view with different view model
        /// types get the same instance.
        /// </summary>
        static Dictionary<Type, UserControl> views = new Dictionary<Type, UserControl>();

        public static UserControl GetView<TView, TViewModel>()
                   where TView : UserControl
                   where TViewModel : ViewModelBase
        {
            if (views.ContainsKey(typeof(TView)))
            {
                return views[typeof(TView)];
            }
            else
            {
                TView view = Activator.CreateInstance<TView>();
                TViewModel viewModel = Activator.CreateInstance<TViewModel>();
                view.DataContext = viewModel;

                views[typeof(TView)] = view;

                return view;
            }
        }


        /// <summary>
        /// Asks the shared view model factory for a view model registered under controlType and
        /// falls back to a new TViewModel when it returns null.
        /// </summary>
        public static UserControl GetView<TView, TViewModel>(string controlType)
           where TView : UserControl
           where TViewModel : ViewModelBase
        {
            ViewModelBase viewModel = Util.GarbezoViewModelFactory.Instance().RetriveViewModelBase(controlType);
            if (viewModel == null)
            {
                viewModel = Activator.CreateInstance<TViewModel>();
            }

            if (views.ContainsKey(typeof(TView)))
            {
                return views[typeof(TView)];
            }
            else
            {
                TView view = Activator.CreateInstance<TView>();
                view.DataContext = viewModel;
                views[typeof(TView)] = view;
                return view;
            }
        }
    }
}
