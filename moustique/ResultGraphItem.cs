/*
 * Plain holder that pairs a label string with an OxyPlot PlotModel. The label starts as an empty
 * string and the model stays null until it is assigned.
 */
using System;
using OxyPlot;

namespace moustique
{
    public class ResultGraphItem
    {
        // グラフのビューの情報
        private PlotModel _graphViewModel;

        // ラベルの種類
        private String _labelText = String.Empty;

        public ResultGraphItem()
        {
            
        }

        public String LabelText
        {
            get { return _labelText; }
            set { _labelText = value; }
        }

        public PlotModel GraphViewModel
        {
            get { return _graphViewModel; }
            set { _graphViewModel = value; }
        }
    }
}
