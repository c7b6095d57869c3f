using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// PathPicker per user selectable file type window.
    /// </summary>
    public partial class PathControlFileTypes : BaseWindow, INotifyPropertyChanged
    {
        // fields for closing the dialog and identifying cancel behavior
        private bool? _dotTxtFileType;
        private bool? _dotCsvFileType;
        /// <summary>
        /// Only the OK and Cancel buttons set this; it is true only after Cancel was clicked.
        /// </summary>
        private bool _canceled;
        
        // flag to determine first time called repeatedly if called more than once
        private bool _first = true;
        
        /// <summary>
        /// Returns go get a string formatted list of included file types in the this dialog control.
        /// </summary>
        public string FileTypes
        {
            get
            {
                // Only checked (true) types count; unchecked and indeterminate both leave a type
                // out. For example, txt true and csv null gives "*.txt", and both true gives
                // "*.txt;*.csv".
                string result = string.Empty;

                if (DotTxtFileType == true)
                {
                    result += @"*.txt";
                }

                if (DotCsvFileType == true)
                {
                    if (result.Length > 0)
                    {
                        result += ";";
                    }
                    result += @"*.csv";
                }

                return result;
            }
        }

        /// <summary>
        /// Identifies if the .TXT file type needs to remain checked upon exiting this dialog.
        /// 
        /// True - The .TXT file type checkbox is checked.
        /// False - The .TXT file type checkbox is unchecked.
        /// null - The .TXT file type checkbox is indeterminate.
        /// </summary>
        public bool? DotTxtFileType
        {
            get
            {
                return _dotTxtFileType;
            }
            set
            {
                _dotTxtFileType = value;
                // Raised on every set, so Select All, Deselect All and merges all update the bound
                // checkboxes.
                NotifyPropertyChanged("DotTxtFileType");
            }
        }

        /// <summary>
        /// Identifies if the .CSV file type needs to remain checked upon exiting this dialog.
        /// 
        /// True - The .CSV file type checkbox is checked.
        /// False - The .CSV file type checkbox is unchecked.
        /// null - The .CSV file type checkbox is indeterminate.
        /// </summary>
        public bool? DotCsvFileType
        {
            get
            {
                return _dotCsvFileType;
            }
            set
            {
                _dotCsvFileType = value;
                NotifyPropertyChanged("DotCsvFileType");
            }
        }

        /// <summary>
        /// Determines if the dialog was canceled or not.
        /// </summary>
        public bool Canceled
        {
            get
            {
                return _canceled;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PathControlFileTypes()
        {
            InitializeComponent();
            // The dialog binds to itself, so the checkbox IsChecked bindings reach DotTxtFileType
            // and DotCsvFileType.
            this.DataContext = this;
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            _canceled = false;
            this.Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _canceled = true;
            this.Close();
        }

        private void OnSelectAllClick(object sender, RoutedEventArgs e)
        {
            DotTxtFileType = true;
            DotCsvFileType = true;
        }

        private void OnDeselectAllClick(object sender, RoutedEventArgs e)
        {
            DotTxtFileType = false;
            DotCsvFileType = false;
        }

        /// <summary>
        /// Merges all different types selected into one tri-state.
        /// </summary>
        /// <param name="fileType"></param>
        public void MergeFileType(string fileType)
        {
            bool checkDotTxt = false;
            bool checkDotCsv = false;

            // initial loading of filetypes
            if (fileType != null)
            {
                // Entries are matched exactly and ordinally, so "*.TXT" or " *.txt" are not
                // recognised and unknown entries are ignored. A null input counts as neither type.
                string[] fileTypeArray = fileType.Split(';');
                for (int index = 0; index < fileTypeArray.Length; index++)
                {
                    if (string.CompareOrdinal(fileTypeArray[index], "*.txt") == 0)
                    {
                        checkDotTxt = true;
                    }
                    else if (string.CompareOrdinal(fileTypeArray[index], "*.csv") == 0)
                    {
                        checkDotCsv = true;
                    }
                }
            }
           
            // The first call sets the starting state, and each later call is compared with it, so
            // one dialog can stand for several controls. Once a type is null it stays null,
            // because null never equals true or false. For example, "*.txt" then "*.csv" leaves
            // both indeterminate.
            if (_first)
            {
                DotTxtFileType = checkDotTxt;
                DotCsvFileType = checkDotCsv;
                _first = false;
            }
            else
            {
                // Become indeterminate if the selections differ
                DotTxtFileType = (DotTxtFileType == checkDotTxt) ? DotTxtFileType : null;
                DotCsvFileType = (DotCsvFileType == checkDotCsv) ? DotCsvFileType : null;
            }
        }

        /// <summary>
        /// Apply the selected filetypes from this dialog to the SM properties Filter and Filter Patterns once OK is clicked.
        /// 
        /// Note:  Filter will be updated with selection, unless null (none are selected), in that case the incoming filetype will be returned.
        ///        Filter Patterns will be updated and returned with what is selected (including nulls = none are selected).
        /// </summary>
        /// <param name="fileType">Input incoming file types</param>
        /// <returns>Updated file types</returns>
        public string ApplyFileTypes(string fileType)
        {
            // A checked type is always included, and an indeterminate type is kept only if the
            // incoming string had it. For example, incoming "*.txt;*.csv" with txt null and csv
            // false gives "*.txt", and with both false gives an empty string.
            string result = string.Empty;
            bool checkDotTxt = false;
            bool checkDotCsv = false;

            // collect the initial filetypes to determine modifications made to the patterns
            if (fileType != null)
            {
                // This is the same parsing as MergeFileType; here the incoming types decide what
                // an indeterminate checkbox keeps.
                string[] fileTypeArray = fileType.Split(';');
                for (int index = 0; index < fileTypeArray.Length; index++)
                {
                    if (string.CompareOrdinal(fileTypeArray[index], "*.txt") == 0)
                    {
                        checkDotTxt = true;
                    }
                    else if (string.CompareOrdinal(fileTypeArray[index], "*.csv") == 0)
                    {
                        checkDotCsv = true;
                    }
                }
            }

            // build the Filter Patterns
            if (DotTxtFileType == true || (!DotTxtFileType.HasValue && checkDotTxt))
            {
                result += @"*.txt";
            }

            if (DotCsvFileType == true || (!DotCsvFileType.HasValue && checkDotCsv))
            {
                if (result.Length > 0)
                {
                    result += ";";
                }
                result += @"*.csv";
            }
            
            return result;
        }

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
