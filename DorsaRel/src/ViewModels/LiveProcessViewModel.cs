/*
 * Samples per-process and total CPU usage from a MonitorCPUManager and republishes them as
 * bindable collections. Each call to createRealtimeChart replaces ProcessCollection with the
 * latest process list and pushes the total into a 50-slot history. It then rebuilds RealtimeCol
 * and AvgCPU from that history. The constructor wires the start and stop commands to a private
 * DispatcherTimer and hands the instance to the LiveProcessTimer singleton.
 */
using System;
using System.Collections;
using UtiFramework;
using System.Collections.ObjectModel;
using RegCoreLib;
using System.Windows.Controls;
using DorsaRel.Models;
using System.Xml.Serialization;
using RegCoreLib.Utility;
using DorsaRel.Util;
using DorsaRel.Windows;
using DorsaRel.Views;
using DorsaRel.Services;
using System.Windows.Media.Animation;
using System.Windows;

namespace DorsaRel.ViewModels
{
    public class LiveProcessViewModel :ViewModelBase
    {
       
        private ObservableCollection<Value> valuecollection = new ObservableCollection<Value>();
        private ObservableCollection<Value> realtimeCol = new ObservableCollection<Value>();
        public ObservableCollection<Value> RealtimeCol
        {
            get { return realtimeCol; }

        }
        public ObservableCollection<Value> Valuecollection
        {
            get { return valuecollection; }
        }


        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Rolling history of the last 50 total-CPU readings, with the oldest at index 0. It starts
        /// as zeros, so the chart shows 50 points from the first update.
        /// </summary>
        private double[] _data = new double[50];

        private ObservableCollection<ProcessData> _ProcessCollection = new ObservableCollection<ProcessData>();
        public ObservableCollection<ProcessData> ProcessCollection
        {
            get { return _ProcessCollection; }
        }






        private SimpleCommand startUpdate;
        public SimpleCommand StartUpdate { get { return startUpdate; } }

        private SimpleCommand stopUpdate;
        public SimpleCommand StopUpdate { get { return stopUpdate; } }
        

        ArrayList list = new ArrayList();


        ObservableCollection<Value> _AvgCPU = new ObservableCollection<Value>();
        public ObservableCollection<Value> AvgCPU
        {
            get {
                return _AvgCPU;
            }

        }

        
        private MonitorCPUManager monitor = new MonitorCPUManager();
        public LiveProcessViewModel()
        {
            startUpdate = new SimpleCommand
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteStartUpdate()
            };

            stopUpdate = new SimpleCommand
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteStopUpdate()
            };

            try
            {
                // Sets the default frame rate for every Timeline in the process to 10.
                // OverrideMetadata throws if this type's metadata is already overridden, so a
                // second construction lands in the catch.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata() { DefaultValue = 10 });
            }
            catch
            {
                //IGNORE
            }
            LiveProcessTimer.GetInstance().LiveProcess = this;
        }

        private void ExecuteStartUpdate()
        {
            this.timer.Start();
        }

        private void ExecuteStopUpdate()
        {
            this.timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            createRealtimeChart();
        }

        public void createRealtimeChart()
        {
            this.UpdateCPUData();

           

        }

        private void UpdateCPUData()
        {
            // The list is cleared before the fetch, so it stays empty if the monitor call throws.
            this._ProcessCollection.Clear();
          
            uint pageFault = 0; ;
            uint avgPageFault = 0;
            uint totalCPU = 0;
            // Every element of the returned list must be a ProcessData, because the cast below
            // throws on anything else.
            list = monitor.Get_Processes_Usages(out pageFault, out totalCPU, out avgPageFault);

            for (int i = 0; i < list.Count; i++)
            {

                ProcessData info = (ProcessData)list[i];
                this._ProcessCollection.Add(info);


            }
            int _data_i = 0;
            // Shifts each sample one slot left and drops the oldest; the loop leaves _data_i at 49
            // for the new value. For example, a history ending 10, 20 with a new reading of 30
            // becomes one ending 20, 30.
            for (; _data_i < _data.Length - 1; _data_i++)
            {
                _data[_data_i] = _data[_data_i + 1];

            }
            _data[_data_i] = totalCPU;
            Console.WriteLine("total_CPU_Usage:" + totalCPU);
          

            // The collection is rebuilt from scratch on every update, so it always holds exactly
            // 50 points in history order.
            this.realtimeCol.Clear();
            // setup the data collection

            for (int i = 0; i < this._data.Length; i++)
            {
                this.realtimeCol.Add(new Value() { Label = "", YValue = _data[i] });
               
            }

            this.AvgCPU.Clear();
            // AvgCPU holds only the newest total, not an average.
            this.AvgCPU.Add(new Value { Label = "", YValue = _data[_data.Length-1] });

        }


    }
}
