/*
 * Backs the main window of a chromatogram processing tool: it gathers chromatogram documents,
 * numeric inputs and sample details, drives a shared Calculation object and renders its results to
 * HTML through Razor templates. Opening or removing documents and changing the numeric inputs do
 * not recompute anything here; they only raise NeedRecalc. Results change when ReCalc hands the
 * inputs to Calculation and re-renders. Each report command stores an index in _currentReport and
 * calls ViewReport, which writes the matching template or an error page to HtmlContent; Printing
 * and SaveToFile re-render that same report before using HtmlContent. Names, customers, places and
 * rounding are read from application settings in the constructor and written back in OnDeactivate
 * when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using dcch30_gost5_5_2007.Calc;
using dcch30_gost5_5_2007.Code;
using Microsoft.Win32;
using RazorEngine.Templating;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// Exported under the IShell contract, so the MEF container set up in MefBootstrapper creates
    /// this view model as the shell and supplies the IWindowManager its importing constructor asks
    /// for.
    /// </summary>
    [Export(typeof (IShell))]
    internal sealed class MainWindowViewModel : Caliburn.Micro.Screen, IShell
    {
        /// <summary>
        /// Every modal dialog in this class goes through this: file opening, configuration and both
        /// graphs.
        /// </summary>
        private readonly Caliburn.Micro.IWindowManager _windowManager;
        /// <summary>
        /// Turns result objects into HTML; its "master" layout is registered once in the
        /// constructor, before any Parse call in ViewReport.
        /// </summary>
        private readonly RazorReport _report;

        #region Props

        /// <summary>
        /// Holds every computed result that ViewReport and the graph commands read; it is created
        /// at the end of the constructor and not replaced afterwards.
        /// </summary>
        public Calculation Calculation { get; private set; }
        public ObservableCollection<GazComponent> Components { get; private set; }
        public ObservableCollection<BoilingPointAlkanes> BoilingPoints { get; private set; }

        /// <summary>
        /// Shared by reference with Calculation, the report header info and the graph commands, so
        /// additions and removals go straight to this instance.
        /// </summary>
        public ObservableCollection<Doc> Docs { get; set; }

        /// <summary>
        /// Built fresh on each read, so callers get a snapshot list that stays valid while Docs
        /// itself is changed.
        /// </summary>
        public List<Doc> SelectedDocs
        {
            get { return Docs.Where(x => x.IsSelected).ToList(); }
        }

        /// <summary>
        /// Its RoundCount is copied into the static RazorReport.RoundCount at start-up and after
        /// the config dialog, and saved to settings on close.
        /// </summary>
        public Settings DopSettings { get; set; }
        private string _htmlContent;

        public string HtmlContent
        {
            get { return _htmlContent; }
            set
            {
                _htmlContent = value;
                NotifyOfPropertyChange(() => HtmlContent);
            }
        }

        private bool _needPrint;

        /// <summary>
        /// Pulsed by Printing, true and then straight back to false, so a binding that watches the
        /// change notifications can react even though the stored value ends as false.
        /// </summary>
        public bool NeedPrint
        {
            get { return _needPrint; }
            set
            {
                _needPrint = value;
                NotifyOfPropertyChange(() => NeedPrint);
            }
        }

        private bool _needRecalc;

        /// <summary>
        /// Set by document changes and by the numeric inputs, and cleared within this class only by
        /// ReCalc, so true means the shown results may lag behind the inputs.
        /// </summary>
        public bool NeedRecalc
        {
            get { return _needRecalc; }
            set
            {
                _needRecalc = value;
                NotifyOfPropertyChange(() => NeedRecalc);
            }
        }

        #endregion

        #region Gui

        //Открытие файлов
        private bool OpenDoc(Doc.DocType type)
        {
            // Becomes true once any file is turned into a Doc, so the caller raises NeedRecalc
            // only when the document list actually grew.
            var isOpen = false;
            var ovm = new OpenDialogViewModel();
            // Starts the dialog in the folder used last; the new folder is kept in memory here and
            // persisted by the Save call in OnDeactivate.
            ovm.Path = Properties.Settings.Default.LastPath;
            _windowManager.ShowDialog(ovm);
            // Returns false, and changes nothing, when the dialog is closed without confirming.
            if (ovm.isOpen)
            {
                Properties.Settings.Default.LastPath = ovm.Path;
                // Only rows that are ticked and already have a File object are used; a ticked row
                // with a null File is skipped silently.
                foreach (var item in ovm.FileSource.Where(x => x.IsSelected && x.File != null))
                {
                    isOpen = true;
                    // No check against the existing list, so opening the same file twice adds two
                    // Doc entries of the same type.
                    var doc = new Doc
                    {
                        Chromatogram = item.File,
                        FileName = item.Path,
                        Type = type
                    };
                    // The chromatogram is filled from disk before the Doc joins Docs, so consumers
                    // of the collection never see an unread document.
                    doc.Chromatogram.ReadAll(item.Path);
                    Docs.Add(doc);
                }
            }
            return isOpen;
        }

        /// <summary>
        /// Each Open command differs only in the DocType tag given to the new documents;
        /// calculation and graph code pick documents by that tag.
        /// </summary>
        public void OpenCalibDoc()
        {
            if (OpenDoc(Doc.DocType.Calib))
                NeedRecalc = true;
        }

        public void OpenG1Doc()
        {
            if (OpenDoc(Doc.DocType.GazChromotogramm1))
                NeedRecalc = true;
        }

        public void OpenG2Doc()
        {
            if (OpenDoc(Doc.DocType.GazChromotogramm2))
                NeedRecalc = true;
        }

        public void OpenG3Doc()
        {
            if (OpenDoc(Doc.DocType.GazChromotogramm3))
                NeedRecalc = true;
        }

        public void OpenW1Doc()
        {
            if (OpenDoc(Doc.DocType.WatC1))
                NeedRecalc = true;
        }

        public void OpenC61Doc()
        {
            if (OpenDoc(Doc.DocType.WatC61))
                NeedRecalc = true;
        }

        public void OpenC62Doc()
        {
            if (OpenDoc(Doc.DocType.WatC62))
                NeedRecalc = true;
        }

        public void OpenC63Doc()
        {
            if (OpenDoc(Doc.DocType.WatC63))
                NeedRecalc = true;
        }

        //Удаление документа
        public void DeleteDoc()
        {
            // Reading SelectedDocs twice builds two lists, but the one passed to Apply is a
            // separate copy, so removing from Docs while walking it does not disturb the
            // enumeration.
            if (SelectedDocs.Count > 0)
            {
                SelectedDocs.Apply(x => Docs.Remove(x));
                // Only raised when something was actually removed; with nothing selected the flag
                // keeps its value.
                NeedRecalc = true;
            }
        }

        public ObservableCollection<string> Customers { get; set; }
        public ObservableCollection<string> Places { get; set; }

        public string CurrentCustomer { get; set; }
        public string CurrentPlace { get; set; }

        //шаблонное верхнее окно
        //Объемная доля сероводорода Z в анализируемом газе, %
        //объёмная доля сероводорода Z в жидком веществе, %,
        //масса газообразных веществ в дренажной ёмкости, кг,
        //объем газообразных веществ в дренажной ёмкости, м3
        #region Шаблонное верхнее окно

        private double _gazMerk;

        public double GazMerk
        {
            get { return _gazMerk; }
            set
            {
                // Assigning the current value is a no-op, so rebinding the same number does not
                // flag a recalculation; a NaN never equals itself and so always raises NeedRecalc.
                // The same pattern is used by every numeric input below.
                if (value != _gazMerk)
                {
                    NeedRecalc = true;
                    _gazMerk = value;
                    NotifyOfPropertyChange(() => GazMerk);
                }
            }
        }

        private double _watMerk;

        public double WatMerk
        {
            get { return _watMerk; }
            set
            {
                if (value != _watMerk)
                {
                    NeedRecalc = true;
                    _watMerk = value;
                    NotifyOfPropertyChange(() => WatMerk);
                }
            }
        }

        private double _gazH2S;

        public double GazH2S
        {
            get { return _gazH2S; }
            set
            {
                if (value != _gazH2S)
                {
                    NeedRecalc = true;
                    _gazH2S = value;
                    NotifyOfPropertyChange(() => GazH2S);
                }
            }
        }

        private double _watH2S;

        public double WatH2S
        {
            get { return _watH2S; }
            set
            {
                if (value != _watH2S)
                {
                    NeedRecalc = true;
                    _watH2S = value;
                    NotifyOfPropertyChange(() => WatH2S);
                }
            }
        }

        private double _vgd;

        public double Vgd
        {
            get { return _vgd; }
            set
            {
                if (value != _vgd)
                {
                    NeedRecalc = true;
                    _vgd = value;
                    NotifyOfPropertyChange(() => Vgd);
                }
            }
        }

        private double _mgd;

        public double Mgd
        {
            get { return _mgd; }
            set
            {
                if (value != _mgd)
                {
                    NeedRecalc = true;
                    _mgd = value;
                    NotifyOfPropertyChange(() => Mgd);
                }
            }
        }

        private double _vdc;

        public double Vdc
        {
            get { return _vdc; }
            set
            {
                if (value != _vdc)
                {
                    NeedRecalc = true;
                    _vdc = value;
                    NotifyOfPropertyChange(() => Vdc);
                }
            }
        }

        private double _mdc;

        public double Mdc
        {
            get { return _mdc; }
            set
            {
                if (value != _mdc)
                {
                    NeedRecalc = true;
                    _mdc = value;
                    NotifyOfPropertyChange(() => Mdc);
                }
            }
        }

        private double _pdc;

        public double Pdc
        {
            get { return _pdc; }
            set
            {
                if (value != _pdc)
                {
                    NeedRecalc = true;
                    _pdc = value;
                    NotifyOfPropertyChange(() => Pdc);
                }
            }
        }

        #endregion

        //шаблонное НИЖНЕЕ окно
        private string _numberSampler;

        /// <summary>
        /// These sample details only feed the CalcInfo header built in ViewReport, so changing them
        /// does not raise NeedRecalc; the new value appears on the next render.
        /// </summary>
        public string NumberSampler
        {
            get { return _numberSampler; }
            set
            {
                _numberSampler = value;
                NotifyOfPropertyChange(() => NumberSampler);
            }
        }

        private string _registrationNumber;

        public string RegistrationNumber
        {
            get { return _registrationNumber; }
            set
            {
                _registrationNumber = value;
                NotifyOfPropertyChange(() => RegistrationNumber);
            }
        }

        private string _sampleDate;

        public string SampleDate
        {
            get { return _sampleDate; }
            set
            {
                _sampleDate = value;
                NotifyOfPropertyChange(() => SampleDate);
            }
        }

        private string _analysisDate;

        public string AnalysisDate
        {
            get { return _analysisDate; }
            set
            {
                _analysisDate = value;
                NotifyOfPropertyChange(() => AnalysisDate);
            }
        }

        private string _samplePlace;

        public string SamplePlace
        {
            get { return _samplePlace; }
            set
            {
                _samplePlace = value;
                NotifyOfPropertyChange(() => SamplePlace);
            }
        }
        #endregion

        [ImportingConstructor]
        public MainWindowViewModel(Caliburn.Micro.IWindowManager windowManager)
        {
            // The window title is built from the resource assembly's name and version, so it
            // follows the build without a hard-coded string.
            var assName = System.Windows.Application.ResourceAssembly.GetName();
            DisplayName = string.Format("{0} версия {1}", assName.Name, assName.Version);
            _windowManager = windowManager;
            _report = new RazorReport();
            // Must happen before the first Parse, since every report page is rendered with this
            // layout.
            _report.RegisterLayout("master");
            Customers = new ObservableCollection<string>();
            Places = new ObservableCollection<string>();
            Docs = new ObservableCollection<Doc>();
            // A stored RoundCount below 1, including the unset default of 0, falls back to 3
            // digits.
            DopSettings = new Settings()
            {
                RoundCount = Properties.Settings.Default.RoundCount < 1 ? 3 : Properties.Settings.Default.RoundCount
            };
            RazorReport.RoundCount = DopSettings.RoundCount;
            // Both collections come from the builder first, so stored settings can only rename
            // existing entries, never add or remove them.
            BoilingPoints = CollectionBuilder.BuildBoilingPointAlkanes();
            Components = CollectionBuilder.BuildGazComponent();
            // Names are applied by position: with 5 stored names and 7 entries, entries 0 to 4 are
            // renamed and 5 and 6 keep the builder's names; stored names beyond the collection
            // size are ignored.
            if (Properties.Settings.Default.BoilingPointAlkanesName != null)
            {
                var index = 0;
                foreach (var item in Properties.Settings.Default.BoilingPointAlkanesName)
                {
                    if (index >= BoilingPoints.Count) break;
                    BoilingPoints[index++].Name = item;
                }
            }

            if (Properties.Settings.Default.GazComponents != null)
            {
                var index = 0;
                foreach (var item in Properties.Settings.Default.GazComponents)
                {
                    if (index >= Components.Count) break;
                    Components[index++].Name = item;
                }
                // A stored empty string, or a component beyond the stored list, falls back to
                // DefaultName, so every component ends up with a non-empty name; boiling points
                // get no such fallback.
                foreach (var item in Components)
                {
                    if (string.IsNullOrEmpty(item.Name))
                    {
                        item.Name = item.DefaultName;
                    }
                }
            }
            else
            {
                // With no stored list at all every component takes its DefaultName.
                foreach (var item in Components)
                {
                    item.Name = item.DefaultName;
                }
            }

            // Customers and Places keep the instances made above when settings exist, so the
            // config dialog and the combo boxes share the same collections.
            if (Properties.Settings.Default.Customers != null)
            {
                foreach (var item in Properties.Settings.Default.Customers)
                {
                    Customers.Add(item);
                }
            }
            else
            {
                Customers = new ObservableCollection<string>();
            }

            if (Properties.Settings.Default.Places != null)
            {
                foreach (var item in Properties.Settings.Default.Places)
                {
                    Places.Add(item);
                }
            }
            else
            {
                Places = new ObservableCollection<string>();
            }

            // Created last, after names have been applied, and handed the same Docs, Components
            // and BoilingPoints instances that this view model edits.
            Calculation = new Calculation(Docs, Components, BoilingPoints);
        }

        protected override void OnDeactivate(bool close)
        {
            // Settings are written only when the window is closing; plain deactivation leaves them
            // untouched.
            if (close)
            {
                Properties.Settings.Default.RoundCount = DopSettings.RoundCount;
                // Each stored list is either created or cleared before refilling, so it holds
                // exactly the current entries in the current order, which is what the positional
                // loading in the constructor expects.
                if (Properties.Settings.Default.BoilingPointAlkanesName == null)
                {
                    Properties.Settings.Default.BoilingPointAlkanesName = new System.Collections.Specialized.StringCollection();
                }
                else
                {
                    Properties.Settings.Default.BoilingPointAlkanesName.Clear();
                }
                foreach (var item in BoilingPoints)
                {
                    Properties.Settings.Default.BoilingPointAlkanesName.Add(item.Name);
                }
 
                if (Properties.Settings.Default.GazComponents == null)
                {
                    Properties.Settings.Default.GazComponents = new System.Collections.Specialized.StringCollection();
                }
                else
                {
                    Properties.Settings.Default.GazComponents.Clear();
                }
                foreach (var item in Components)
                {
                    Properties.Settings.Default.GazComponents.Add(item.Name);
                }
 
                if (Properties.Settings.Default.Customers == null)
                {
                    Properties.Settings.Default.Customers = new System.Collections.Specialized.StringCollection();
                }
                else
                {
                    Properties.Settings.Default.Customers.Clear();
                }
                foreach (var item in Customers)
                {
                    Properties.Settings.Default.Customers.Add(item);
                }

                if (Properties.Settings.Default.Places == null)
                {
                    Properties.Settings.Default.Places = new System.Collections.Specialized.StringCollection();
                }
                else
                {
                    Properties.Settings.Default.Places.Clear();
                }
                foreach (var item in Places)
                {
                    Properties.Settings.Default.Places.Add(item);
                }
 
                // Runs after all lists are rebuilt, and also persists LastPath that OpenDoc stored
                // in memory.
                Properties.Settings.Default.Save();
            }
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Each report command only records which of the twelve cases ViewReport should render, so
        /// ReCalc, Printing and SaveToFile later reuse the same choice.
        /// </summary>
        public void R1Gd()
        {
            _currentReport = 1;
            ViewReport();
        }

        public void R1Dc()
        {
            _currentReport = 2;
            ViewReport();
        }

        public void R1Kgn()
        {
            _currentReport = 3;
            ViewReport();
        }

        public void R2T1()
        {
            _currentReport = 4;
            ViewReport();
        }

        public void R2T2()
        {
            _currentReport = 5;
            ViewReport();
        }

        public void R3Fr()
        {
            _currentReport = 6;
            ViewReport();
        }

        public void OpenGdCheckReport()
        {
            _currentReport = 7;
            ViewReport();
        }

        public void OpenDcCheckC1C5Report()
        {
            _currentReport = 8;
            ViewReport();
        }

        public void OpenDcCheckC6C44GroupReport()
        {
            _currentReport = 9;
            ViewReport();
        }

        public void OpenDcCheckC6C44FractionReport()
        {
            _currentReport = 10;
            ViewReport();
        }

        public void OpenDistTable()
        {
            _currentReport = 11;
            ViewReport();
        }

        public void OpenCalibTable()
        {
            _currentReport = 12;
            ViewReport();
        }

        /// <summary>
        /// Starts at 1, so before any report command is used ViewReport renders the first case.
        /// </summary>
        private int _currentReport = 1;

        private void ViewReport()
        {
            // Header data comes from the first loaded document; its passport supplies the operator
            // name for every report.
            var doc = Docs.FirstOrDefault();
            var viewBag = new DynamicViewBag();
            if (doc != null)
            {
                // Only a subset of the inputs reaches the templates this way: Mdc and Vgd are
                // passed, the other numeric inputs are not.
                viewBag.AddValue("Info", new CalcInfo()
                {
                    AnalysisDate = AnalysisDate,
                    SelectionDate = SampleDate,
                    Field = CurrentPlace,
                    Customer = CurrentCustomer,
                    Docs = Docs,
                    Mdc = Mdc,
                    RegistrationNumber = RegistrationNumber,
                    SelectionPlace = SamplePlace,
                    SumplerNumber = NumberSampler,
                    Vgd = Vgd,
                    Operator = doc.Chromatogram.Passport.Operator
                });
            }
            else
            {
                // With no documents the templates receive a null Info value and must cope without
                // header data.
                viewBag.AddValue("Info", null);
            }
            // Every case follows one rule: a missing result leaves HtmlContent as it was, an
            // errored result renders the "error" template with the result text as message and no
            // view bag, otherwise the result's own template is rendered with the header data.
            switch (_currentReport)
            {
                case 1:
                {
                    //Приложение Г. Д.
                    if (Calculation.GdCalc == null) return;
                    if (Calculation.GdCalc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.GdCalc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<GdCalc>("GdCalc", Calculation.GdCalc, "Gd_Calc", viewBag);
                    break;
                }
                case 2:
                {
                    //Приложение Л. Д.
                    if (Calculation.DcCalc == null) return;
                    if (Calculation.DcCalc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.DcCalc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<DcCalc>("DcCalc", Calculation.DcCalc, "Dc_Calc", viewBag);
                    break;
                }
                case 3:
                {
                    //Приложение Н. Д.
                    if (Calculation.Kgn1Calc == null) return;
                    if (Calculation.Kgn1Calc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.Kgn1Calc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<Kgn1Calc>("Kgn1Calc", Calculation.Kgn1Calc, "Kgn1_Calc", viewBag);
                    break;
                }
                case 4:
                {
                    //приложение 1 таблица 3
                    if (Calculation.Kgn2Calc == null) return;
                    if (Calculation.Kgn2Calc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.Kgn2Calc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<Kgn2Calc>("Kgn2Calc", Calculation.Kgn2Calc, "Kgn2_Calc", viewBag);
                    break;
                }
                case 5:
                {
                    //приложение 1 таблица 2.2.
                    if (Calculation.Kgn3Calc == null) return;
                    if (Calculation.Kgn3Calc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.Kgn3Calc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<Kgn3Calc>("Kgn3Calc", Calculation.Kgn3Calc, "Kgn3_Calc", viewBag);
                    break;
                }
                case 6:
                {
                    //приложение 1 таблица 4
                    if (Calculation.Kgn4Calc == null) return;
                    if (Calculation.Kgn4Calc.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.Kgn4Calc.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<Kgn4Calc>("Kgn4Calc", Calculation.Kgn4Calc, "Kgn4_Calc", viewBag);
                    break;
                }
                case 7:
                {
                    if (Calculation.GdCheck == null) return;
                    if (Calculation.GdCheck.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.GdCheck.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<GdCheck>("GdCheck", Calculation.GdCheck, "Gd_Check", viewBag);
                    break;
                }
                case 8:
                {
                    if (Calculation.DcCheckC1C5 == null) return;
                    if (Calculation.DcCheckC1C5.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.DcCheckC1C5.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<DcCheckC1C5>("DcCheckC1C5", Calculation.DcCheckC1C5, "Dc_CheckC1C5", viewBag);
                    break;
                }
                case 9:
                {
                    if (Calculation.DcCheckC6C44Group == null) return;
                    if (Calculation.DcCheckC6C44Group.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.DcCheckC6C44Group.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<DcCheckC6C44Group>("DcCheckC6C44Group", Calculation.DcCheckC6C44Group, "Dc_CheckC6C44Group", viewBag);
                    break;
                }
                case 10:
                {
                    if (Calculation.DcCheckC6C44Frac == null) return;
                    if (Calculation.DcCheckC6C44Frac.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.DcCheckC6C44Frac.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<DcCheckC6C44Frac>("DcCheckC6C44Frac", Calculation.DcCheckC6C44Frac, "Dc_CheckC6C44Frac", viewBag);
                    break;
                }
                case 11:
                {
                    if (Calculation.DistTableCheck == null) return;
                    if (Calculation.DistTableCheck.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.DistTableCheck.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<DistTableCheck>("DistTableCheck", Calculation.DistTableCheck, "DistTable_Check", viewBag);
                    break;
                }

                case 12:
                {
                    if (Calculation.CalibCheck == null) return;
                    if (Calculation.CalibCheck.HasError)
                        HtmlContent = _report.Parse<Error>("Error", new Error { Message = Calculation.CalibCheck.Result }, "error", null);
                    else
                        HtmlContent = _report.Parse<CalibCheck>("CalibCheck", Calculation.CalibCheck, "Calib_Check", viewBag);
                    break;
                }
                // An index outside 1 to 12 renders nothing and keeps the current HtmlContent.
                default:
                    return;
            }
        }

        public void ReCalc()
        {
            // Cleared before recomputing, so the flag is already false even if the calculation
            // below throws.
            NeedRecalc = false;
            // Arguments are positional and several share the double type, so their order must
            // match Calculation.ReCalc's parameter list exactly.
            Calculation.ReCalc(GazMerk, GazH2S, WatMerk, WatH2S, Mgd, Vgd, Mdc, Vdc, Pdc);
            // The calibration results are refreshed separately, after the main pass.
            Calculation.RecalcCalib();
            // Re-renders whichever report was last chosen, so the view shows the new numbers at
            // once.
            ViewReport();
        }

        public void Printing()
        {
            // Renders again first; if the selected result is missing, HtmlContent keeps its
            // earlier page, and printing is skipped only when it is null or empty.
            ViewReport();
            if (string.IsNullOrEmpty(HtmlContent)) return;
            // Setting true and then false sends two change notifications within one call, which is
            // the print signal.
            NeedPrint = true;
            NeedPrint = false;
        }

        public void SaveToFile()
        {
            // The file receives whatever HtmlContent holds after this render, even if the selected
            // report had no result and the old page stayed.
            ViewReport();
            var saveFileDialog = new SaveFileDialog()
            {
                DefaultExt = ".html",
                Filter = "Html Report|*.html"
            };
            // ShowDialog returns a nullable bool, so comparing with true also covers the null
            // returned when the dialog cannot decide.
            if (saveFileDialog.ShowDialog() == true)
            {
                using (var sw = new StreamWriter(saveFileDialog.FileName))
                {
                    // WriteLine appends a line break after the HTML; an existing file at that path
                    // is overwritten.
                    sw.WriteLine(HtmlContent);
                }
            }
        }

        public void OpenConfig()
        {
            // The dialog gets the live collections and settings object, not copies made here, so
            // edits it makes to them apply directly to this view model.
            var dlg = new ConfigViewModel(BoilingPoints, Components, DopSettings, Customers, Places);
            _windowManager.ShowDialog(dlg);
            // The static rounding value is refreshed after the dialog closes, so later renders use
            // any changed RoundCount without a restart.
            RazorReport.RoundCount = DopSettings.RoundCount;
        }

        public void OpenCalibGraph()
        {
            // The first document of each type is used; the first two C6-C44 chromatograms are
            // required and each missing one stops the command with its own message.
            var doc1 = Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC61);
            if (doc1 == null)
            {
                MessageBox.Show("Жидк. хроматограмма C6-C44 1 не задана");
                return;
            }
            var doc2 = Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC62);
            if (doc2 == null)
            {
                MessageBox.Show("Жидк. хроматограмма C6-C44 2 не задана");
                return;
            }
            var doc3 = Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC63);
            // Order is C6-C44 1, 2 and then the optional 3, giving a list of two or three
            // chromatograms.
            var forCal = new List<Chromatogram> { doc1.Chromatogram, doc2.Chromatogram };
            if (doc3 != null) forCal.Add(doc3.Chromatogram);

            // Runs against the current documents every time the graph is opened, independent of
            // NeedRecalc and ReCalc.
            Calculation.GetTimeFromPeaks(forCal, BoilingPoints);

            var dlg = new GraphViewModel();
            // The graph is drawn from BoilingPoints after the call above has worked on it.
            dlg.InitCalibGraph(BoilingPoints);
            _windowManager.ShowDialog(dlg);
        }

        public void OpenDistGraph()
        {
            // Uses the result of the last ReCalc; with no result, or an empty item list, only a
            // message box is shown.
            if (Calculation.DcCheckC6C44Frac != null && Calculation.DcCheckC6C44Frac.Items.Count > 0)
            {
                var dlg = new GraphViewModel();
                dlg.InitDistGraph(Calculation.DcCheckC6C44Frac.Items);
                _windowManager.ShowDialog(dlg);              
            }
            else
            {
                MessageBox.Show("Нет данных для вывода");
            }
        }
    }
}
