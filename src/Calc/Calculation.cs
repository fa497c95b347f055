/*
 * Builds a chain of result tables from chromatogram documents, gas component definitions and
 * alkane boiling points. ReCalc stores nine numeric inputs, replaces every result table with an
 * empty one, then runs the stages in a fixed order: gas check and gas calc, the C1–C5 liquid
 * check, the C6–C44 group and fraction checks, the Dc calc, four Kgn calcs and a distribution
 * table. Later stages read earlier stages' Items, sums and HasError flags, so the order of calls
 * matters. A stage that cannot proceed sets HasError and Result on its own table and returns
 * early. RecalcCalib works apart from that chain and fills CalibCheck from exactly two Calib
 * documents.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using dcch30_gost5_5_2007.Code;

    /// <summary>
    /// Inputs and result tables are all public properties. The tables stay null until ReCalc runs,
    /// and CalibCheck stays null until RecalcCalib runs, so any Start method called before ReCalc
    /// dereferences a null table.
    /// </summary>
    public class Calculation
    {
        /// <summary>
        /// Row name for the extra rows built from GazMerk and WatMerk. StartKgn2Calc and
        /// StartKgn4Calc find those rows again by this same text, so every use has to agree.
        /// </summary>
        private const string MerkName = "Меркаптаны";

        /// <summary>
        /// GetTimeFromPeaks writes Time arrays into these elements, and GetPoint and the fraction
        /// check read them back. The sequence must therefore yield the same objects each time it is
        /// enumerated, or the written times are lost.
        /// </summary>
        public IEnumerable<BoilingPointAlkanes> BoilingPoints { get; private set; }

        public IEnumerable<GazComponent> Components { get; private set; }

        public IEnumerable<Doc> Docs { get; private set; }

        /// <summary>
        /// GazMerk and GazH2S are percentages. StartGdCheck rescales the measured gas rows so each
        /// slot sums to 100 minus both values, then adds rows of their own holding them.
        /// </summary>
        public double GazMerk { get; set; }

        public double GazH2S { get; set; }

        /// <summary>
        /// WatMerk and WatH2S play the same part on the liquid side. Both C6–C44 checks scale to
        /// 100 minus the C1–C5 average sum minus these two, and StartDcCalc adds them as rows.
        /// </summary>
        public double WatMerk { get; set; }

        public double WatH2S { get; set; }

        /// <summary>
        /// Mgd is used only in the ratio Mgd / Mdc inside StartKgn2Calc. Vgd turns gas percentages
        /// into Vigd and scales pgd.
        /// </summary>
        public double Mgd { get; set; }

        public double Vgd { get; set; }

        /// <summary>
        /// Mdc turns liquid percentages into Midc, and it is the divisor of every ratio in
        /// StartKgn2Calc. Each of those ratios falls back to 0 when Mdc is 0.
        /// </summary>
        public double Mdc { get; set; }

        /// <summary>
        /// Vdc and Pdc are used only in the total liquid volume Vdc × Pdc × 24.04 / Mavdc, which
        /// StartDcCalc splits across rows.
        /// </summary>
        public double Vdc { get; set; }

        public double Pdc { get; set; }

        /// <summary>
        /// Each table from here down to DistTableCheck is replaced by a fresh, empty instance on
        /// every ReCalc. Results from an earlier call are therefore never mixed with new ones.
        /// </summary>
        public GdCheck GdCheck { get; set; }

        public GdCalc GdCalc { get; set; }

        public DcCheckC1C5 DcCheckC1C5 { get; set; }

        public DcCheckC6C44Group DcCheckC6C44Group { get; set; }

        public DcCheckC6C44Frac DcCheckC6C44Frac { get; set; }

        public DcCalc DcCalc { get; set; }

        public Kgn1Calc Kgn1Calc { get; set; }

        public Kgn2Calc Kgn2Calc { get; set; }

        public Kgn3Calc Kgn3Calc { get; set; }

        public Kgn4Calc Kgn4Calc { get; set; }

        public DistTableCheck DistTableCheck { get; set; }

        /// <summary>
        /// ReCalc does not touch this table. Only RecalcCalib creates and fills it.
        /// </summary>
        public CalibCheck CalibCheck { get; set; }

        /// <summary>
        /// Keeps the three sequences as given and computes nothing; call ReCalc to produce results.
        /// </summary>
        public Calculation(IEnumerable<Doc> docs, IEnumerable<GazComponent> components, IEnumerable<BoilingPointAlkanes> boilingPoints)
        {
            this.BoilingPoints = boilingPoints;
            this.Components = components;
            this.Docs = docs;
        }

        /// <summary>
        /// Every table is created before any stage runs. A stage that returns early therefore
        /// leaves an empty or partly filled table, and later stages see that state through
        /// Items.Count or HasError. They never see stale rows from a previous call.
        /// </summary>
        public void ReCalc(double gazMerk, double gazH2S, double watMerk, double watH2S, double mgd, double vgd, double mdc, double vdc, double pdc)
        {
            this.GazMerk = gazMerk;
            this.GazH2S = gazH2S;
            this.WatMerk = watMerk;
            this.WatH2S = watH2S;
            this.Mgd = mgd;
            this.Vgd = vgd;
            this.Mdc = mdc;
            this.Vdc = vdc;
            this.Pdc = pdc;

            this.GdCheck = new GdCheck { Items = new List<GdInitialItem>() };
            this.GdCalc = new GdCalc { Items = new List<GdItem>() };
            this.DcCheckC1C5 = new DcCheckC1C5 { Items = new List<DcInitialItemC1C5>() };
            this.DcCheckC6C44Group = new DcCheckC6C44Group { Items = new List<DcInitialItemC6C44>() };
            this.DcCheckC6C44Frac = new DcCheckC6C44Frac { Items = new List<DcInitialItemC6C44>() };
            this.DcCalc = new DcCalc { Items = new List<DcItem>() };
            this.Kgn1Calc = new Kgn1Calc { Items = new List<Kgn1Item>() };
            this.Kgn2Calc = new Kgn2Calc { Items = new List<Kgn2Item>() };
            this.Kgn3Calc = new Kgn3Calc { Items = new List<Kgn3Item>() };
            this.Kgn4Calc = new Kgn4Calc { Items = new List<Kgn4Item>() };
            this.DistTableCheck = new DistTableCheck { Items = new List<Point>() };

            // StartGdCalc reads GdCheck, and StartDcCalc reads the C1–C5 and group checks. Kgn1
            // and Kgn2 read GdCalc and DcCalc, Kgn3 reads Kgn2, Kgn4 reads DcCalc, Kgn1, Kgn3 and
            // the fraction check, and DistTable reads the fraction check. Moving a call earlier
            // than its inputs gives empty or zero results.
            this.StartGdCheck();
            this.StartGdCalc();
            this.StartDcCheckC1C5();
            this.StartDcCheckC6C44Group();
            this.StartDcCheckC6C44Frac();
            this.StartDcCalc();
            this.StartKgn1Calc();
            this.StartKgn2Calc();
            this.StartKgn3Calc();
            this.StartKgn4Calc();
            this.DistTable();
        }

        /// <summary>
        /// Collects gas rows from up to three groups of GazChromotogramm documents, one
        /// Concentration slot per group. It then normalises each slot, averages across the slots
        /// and grades the spread of each row.
        /// </summary>
        public void StartGdCheck()
        {
            // CountPair decides how many slots enter the sums and averages, even though every row
            // holds three slots. It becomes 3 only when group-3 documents exist.
            this.GdCheck.CountPair = 2;
            List<Doc> yg1 = this.Docs.Where(x => x.Type == Doc.DocType.GazChromotogramm1).ToList();

            // On this error, or the one for group 2, Items may already hold rows from earlier
            // groups, and no averages or sums are set. StartGdCalc stops on HasError, so those
            // rows go no further.
            if (yg1.Count < 1)
            {
                this.GdCheck.HasError = true;
                this.GdCheck.Result = "В первой паре нет хроматограмм";

                return;
            }

            this.GetGdComponent(yg1, 0);

            List<Doc> yg2 = this.Docs.Where(x => x.Type == Doc.DocType.GazChromotogramm2).ToList();

            if (yg2.Count < 1)
            {
                this.GdCheck.HasError = true;
                this.GdCheck.Result = "Во второй паре нет хроматограмм";

                return;
            }

            this.GetGdComponent(yg2, 1);

            List<Doc> yg3 = this.Docs.Where(x => x.Type == Doc.DocType.GazChromotogramm3).ToList();

            if (yg3.Count > 0)
            {
                this.GetGdComponent(yg3, 2);
                this.GdCheck.CountPair = 3;
            }

            // Rescales each slot so its rows sum to 100 − GazMerk − GazH2S. Example: a slot
            // summing to 50, with GazMerk 1 and GazH2S 1, turns a row of 10 into 10 × 98 / 50 =
            // 19.6. A slot whose rows are all 0 divides 0 by 0 and yields NaN.
            for (int i = 0; i < this.GdCheck.CountPair; i++)
            {
                double sum = this.GdCheck.Items.Sum(x => x.Concentration[i]);

                foreach (GdInitialItem item in this.GdCheck.Items)
                {
                    item.Concentration[i] = item.Concentration[i] * (100 - this.GazMerk - this.GazH2S) / sum;
                }
            }

            // AverageC divides the slot total by CountPair, so a component missing from one group
            // counts as 0 there. Convergence is the max–min spread as a percent of AverageC: slots
            // 19.6 and 20.4 give an average of 20 and 0.8 × 100 / 20 = 4. With two pairs only
            // slots 0 and 1 are compared, because slot 2 stays 0 and would widen the spread.
            // Convergence is left unset when AverageC is 0.
            foreach (GdInitialItem item in this.GdCheck.Items)
            {
                item.AverageC = item.Concentration.Sum() / this.GdCheck.CountPair;

                if (item.AverageC != 0)
                {
                    item.Convergence = Math.Abs((this.GdCheck.CountPair == 2 ? Math.Max(item.Concentration[0], item.Concentration[1]) : item.Concentration.Max())
                                                - (this.GdCheck.CountPair == 2 ? Math.Min(item.Concentration[0], item.Concentration[1]) : item.Concentration.Min())) * 100 / item.AverageC;
                }

                item.Tolerance = GdInitialItem.CalcTolerance(this.GdCheck.CountPair, item.AverageC);
                item.True = item.Convergence <= item.Tolerance;
            }

            // An H2S row is added from the input only when no measured row already has the H2S
            // component's name. Otherwise GazH2S is reset to 0, so the property no longer holds
            // the value passed to ReCalc, although the rescaling above used it. The added row has
            // empty slots and is marked True without a check.
            if (this.GazH2S != 0)
            {
                GazComponent h2SComp = this.Components.First(x1 => x1.Type == GazComponent.GazType.H2S);
                GdInitialItem gdItem = this.GdCheck.Items.FirstOrDefault(x => x.Name.ToLower() == h2SComp.Name.ToLower());

                if (gdItem == null)
                {
                    gdItem = new GdInitialItem { Name = h2SComp.Name, MolarMass = h2SComp.MolarMass, Concentration = new double[3], AverageC = this.GazH2S, True = true };
                    this.GdCheck.Items.Add(gdItem);
                }
                else
                {
                    this.GazH2S = 0;
                }
            }

            // Added whenever GazMerk is nonzero, with molar mass 62.136 and empty slots. No search
            // for an existing row of that name is made.
            if (this.GazMerk != 0)
            {
                GdInitialItem gdItem = new GdInitialItem { Name = MerkName, MolarMass = 62.136, Concentration = new double[3], AverageC = this.GazMerk, True = true };
                this.GdCheck.Items.Add(gdItem);
            }

            // The added rows have zero slots, so each ConcentrationSum equals the normalised
            // measured total. AverageSum also includes the AverageC of the added rows.
            this.GdCheck.ConcentrationSum = new double[this.GdCheck.CountPair];
            for (int i = 0; i < this.GdCheck.CountPair; i++)
            {
                this.GdCheck.ConcentrationSum[i] = this.GdCheck.Items.Sum(x => x.Concentration[i]);
            }

            this.GdCheck.AverageSum = this.GdCheck.Items.Sum(x => x.AverageC);
        }

        /// <summary>
        /// Turns averaged gas percentages into volumes and mass shares. Vigd is AverageC percent of
        /// Vgd, and Yi = AverageC × MolarMass / 100, summed into yi. Xigd is each Yi as a percent
        /// of yi, and Migd applies that share to pgd. Example: 80 % at mass 16 and 20 % at mass 30
        /// give Yi 12.8 and 6, yi 18.8, and Xigd 68.09 and 31.91.
        /// </summary>
        public void StartGdCalc()
        {
            if (this.GdCheck.HasError)
            {
                this.GdCalc.HasError = true;
                this.GdCalc.Result = "Ошибка проверки компонентов";

                return;
            }

            double yi = 0;
            foreach (GdInitialItem initialItem in this.GdCheck.Items)
            {
                GdItem item = new GdItem { AverageC = initialItem.AverageC, MolarMass = initialItem.MolarMass, Name = initialItem.Name };
                item.Vigd = item.AverageC * this.Vgd / 100;
                item.Yi = item.AverageC * item.MolarMass / 100;
                yi += item.Yi;

                this.GdCalc.Items.Add(item);
            }

            double pgd = this.Vgd * yi / 24.04;
            // With no rows, or only rows with zero mass or average, yi is 0. Xigd and Migd then
            // stay unset on every row.
            if (yi != 0)
            {
                foreach (GdItem item in this.GdCalc.Items)
                {
                    item.Xigd = item.Yi * 100 / yi;
                    item.Migd = item.Xigd * pgd / 100;
                }
            }

            this.GdCalc.YiSum = yi;
            this.GdCalc.AverageCSum = this.GdCalc.Items.Sum(x => x.AverageC);
            this.GdCalc.VigdSum = this.GdCalc.Items.Sum(x => x.Vigd);
            this.GdCalc.XigdSum = this.GdCalc.Items.Sum(x => x.Xigd);
            this.GdCalc.MigdSum = this.GdCalc.Items.Sum(x => x.Migd);
            // The stored Pgd is yi / 24.04, while the local pgd used for Migd above is multiplied
            // by Vgd as well.
            this.GdCalc.Pgd = yi / 24.04;
        }

        /// <summary>
        /// Reads the WatC1 documents into slots 0–2 and fills each slot, for every C1C5 component,
        /// with the matching peak's Concent. No rescaling is done here, and Convergence is an
        /// absolute difference rather than a percent, unlike the C6–C44 checks. This stage does not
        /// depend on the gas stages.
        /// </summary>
        public void StartDcCheckC1C5()
        {
            List<Doc> wc1 = this.Docs.Where(x => x.Type == Doc.DocType.WatC1).ToList();

            // Zero documents, or more than three, is an error. A single document is accepted with
            // CountPair 2, so its value is halved in AverageC and its Convergence equals the value
            // itself, because slot 1 stays 0.
            if (wc1.Count < 1 || wc1.Count > 3)
            {
                this.DcCheckC1C5.HasError = true;
                this.DcCheckC1C5.Result = "Неправильное количество хроматограмм";

                return;
            }

            List<GazComponent> comps = this.Components.Where(x => x.Type == GazComponent.GazType.C1C5).ToList();
            int run = 0;
            foreach (Doc doc in wc1)
            {
                List<Peak> peaks = doc.Chromatogram.Peaks.Where(x => !string.IsNullOrEmpty(x.Comment)).ToList();

                foreach (GazComponent comp in comps)
                {
                    // Names match ignoring case. If one document has several peaks with the same
                    // comment, the last one read sets the slot.
                    foreach (Peak peak in peaks)
                    {
                        if (peak.Comment.ToLower() == comp.Name.ToLower())
                        {
                            DcInitialItemC1C5 item = this.DcCheckC1C5.Items.FirstOrDefault(x => x.Name.ToLower() == comp.Name.ToLower());

                            if (item == null)
                            {
                                item = new DcInitialItemC1C5 { Name = comp.Name, MolarMass = comp.MolarMass, Concentration = new double[3] };
                                this.DcCheckC1C5.Items.Add(item);
                            }

                            item.Concentration[run] = peak.Concent;
                        }
                    }
                }

                run++;

                if (run > 2)
                {
                    break;
                }
            }

            this.DcCheckC1C5.CountPair = wc1.Count == 3 ? 3 : 2;

            foreach (DcInitialItemC1C5 initialItem in this.DcCheckC1C5.Items)
            {
                initialItem.AverageC = initialItem.Concentration.Sum() / this.DcCheckC1C5.CountPair;
                // With three documents the spread is max − min over all slots; otherwise it is
                // |slot 0 − slot 1|. Example: 1.2 and 1.0 give 0.2.
                initialItem.Convergence = this.DcCheckC1C5.CountPair == 3
                                              ? initialItem.Concentration.Max() - initialItem.Concentration.Min()
                                              : Math.Abs(initialItem.Concentration[0] - initialItem.Concentration[1]);

                initialItem.Tolerance = DcInitialItemC1C5.CalcTolerance(this.DcCheckC1C5.CountPair, initialItem.AverageC);
                initialItem.True = initialItem.Convergence <= initialItem.Tolerance;
            }

            this.DcCheckC1C5.ConcentrationSum = new double[this.DcCheckC1C5.CountPair];
            for (int i = 0; i < this.DcCheckC1C5.CountPair; i++)
            {
                this.DcCheckC1C5.ConcentrationSum[i] = this.DcCheckC1C5.Items.Sum(x => x.Concentration[i]);
            }

            this.DcCheckC1C5.AverageSum = this.DcCheckC1C5.Items.Sum(x => x.AverageC);
        }

        /// <summary>
        /// Splits each liquid C6–C44 chromatogram into seven carbon-number groups, using
        /// retention-time windows bounded by the C5H12 to C11H24 alkane peaks. The groups are then
        /// scaled into the share left over by C1–C5, WatH2S and WatMerk. WatC61 and WatC62 are
        /// required; WatC63 adds an optional third column. The stage stops first if the C1–C5 check
        /// failed.
        /// </summary>
        public void StartDcCheckC6C44Group()
        {
            if (this.DcCheckC1C5.HasError)
            {
                this.DcCheckC6C44Group.HasError = true;
                this.DcCheckC6C44Group.Result = "Ошибка в проверки ДК C1-C5";

                return;
            }

            Doc wc61 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC61);

            if (wc61 == null)
            {
                this.DcCheckC6C44Group.HasError = true;
                this.DcCheckC6C44Group.Result = "Жидк. хроматограмма C6-C44 1 не задана";

                return;
            }

            Doc wc62 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC62);

            if (wc62 == null)
            {
                this.DcCheckC6C44Group.HasError = true;
                this.DcCheckC6C44Group.Result = "Жидк. хроматограмма C6-C44 2 не задана";

                return;
            }

            Doc wc63 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC63);

            List<Chromatogram> files = new List<Chromatogram> { wc61.Chromatogram, wc62.Chromatogram };

            if (wc63 != null)
            {
                files.Add(wc63.Chromatogram);
            }

            // Writes into each boiling point the time of the peak bearing its name in each file.
            // GetPoint below relies on those times.
            GetTimeFromPeaks(files, this.BoilingPoints);

            // GetPoint sets HasError and Result itself. All seven lookups run before the null
            // test, so Result names the last missing alkane in this list, and Items stay empty on
            // return.
            BoilingPointAlkanes c5Point = this.GetPoint("C5H12", files.Count);
            BoilingPointAlkanes c6Point = this.GetPoint("C6H14", files.Count);
            BoilingPointAlkanes c7Point = this.GetPoint("C7H16", files.Count);
            BoilingPointAlkanes c8Point = this.GetPoint("C8H18", files.Count);
            BoilingPointAlkanes c9Point = this.GetPoint("C9H20", files.Count);
            BoilingPointAlkanes c10Point = this.GetPoint("C10H22", files.Count);
            BoilingPointAlkanes c11Point = this.GetPoint("C11H24", files.Count);

            if (c5Point == null || c6Point == null || c7Point == null || c8Point == null || c9Point == null || c10Point == null || c11Point == null)
            {
                return;
            }

            // Later stages find these rows by name: StartKgn2Calc matches them exactly ignoring
            // case, and StartKgn4Calc selects names starting with "гр.". Renaming a row breaks
            // those joins.
            DcInitialItemC6C44 c6 = new DcInitialItemC6C44 { Name = "гр. С6", MolarMass = 86.177, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c7 = new DcInitialItemC6C44 { Name = "гр. С7", MolarMass = 100.204, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c8 = new DcInitialItemC6C44 { Name = "гр. С8", MolarMass = 114.23, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c9 = new DcInitialItemC6C44 { Name = "гр. С9", MolarMass = 128.26, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c10 = new DcInitialItemC6C44 { Name = "гр. С10", MolarMass = 142.29, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c11 = new DcInitialItemC6C44 { Name = "гр. С11", MolarMass = 156.31, Concentration = new double[files.Count] };
            DcInitialItemC6C44 c12 = new DcInitialItemC6C44 { Name = "гр. С12", MolarMass = 170.33, Concentration = new double[files.Count] };

            for (int i = 0; i < files.Count; i++)
            {
                PeeksTable peaks = files[i].Peaks;

                // A peak named after the alkane in this file gives the bound; otherwise the stored
                // time is used. When several peaks carry the name, this takes the first one, while
                // GetTimeFromPeaks kept the last.
                Peak c5Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c5Point.Name.ToLower());
                double c5Time = c5Peak == null ? c5Point.Time[i].Value : c5Peak.Time;

                Peak c6Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c6Point.Name.ToLower());
                double c6Time = c6Peak == null ? c6Point.Time[i].Value : c6Peak.Time;

                Peak c7Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c7Point.Name.ToLower());
                double c7Time = c7Peak == null ? c7Point.Time[i].Value : c7Peak.Time;

                Peak c8Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c8Point.Name.ToLower());
                double c8Time = c8Peak == null ? c8Point.Time[i].Value : c8Peak.Time;

                Peak c9Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c9Point.Name.ToLower());
                double c9Time = c9Peak == null ? c9Point.Time[i].Value : c9Peak.Time;

                Peak c10Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c10Point.Name.ToLower());
                double c10Time = c10Peak == null ? c10Point.Time[i].Value : c10Peak.Time;

                Peak c11Peak = peaks.FirstOrDefault(x => x.Comment.ToLower() == c11Point.Name.ToLower());
                double c11Time = c11Peak == null ? c11Point.Time[i].Value : c11Peak.Time;

                // Each window is open at its lower bound and closed at its upper bound. With C5H12
                // at 3.0 and C6H14 at 4.5, peaks at 3.0, 4.0 and 4.5 put only the last two into
                // гр. С6. A peak exactly at a bound therefore goes to the lower group.
                List<Peak> fromC5ToC6 = peaks.Where(x => x.Time > c5Time && x.Time <= c6Time).ToList();
                if (fromC5ToC6.Any())
                {
                    c6.Concentration[i] = fromC5ToC6.Sum(x => x.Concent);
                }

                List<Peak> fromC6ToC7 = peaks.Where(x => x.Time > c6Time && x.Time <= c7Time).ToList();
                if (fromC6ToC7.Any())
                {
                    c7.Concentration[i] = fromC6ToC7.Sum(x => x.Concent);
                }

                List<Peak> fromC7ToC8 = peaks.Where(x => x.Time > c7Time && x.Time <= c8Time).ToList();
                if (fromC7ToC8.Any())
                {
                    c8.Concentration[i] = fromC7ToC8.Sum(x => x.Concent);
                }

                List<Peak> fromC8ToC9 = peaks.Where(x => x.Time > c8Time && x.Time <= c9Time).ToList();
                if (fromC8ToC9.Any())
                {
                    c9.Concentration[i] = fromC8ToC9.Sum(x => x.Concent);
                }

                List<Peak> fromC9ToC10 = peaks.Where(x => x.Time > c9Time && x.Time <= c10Time).ToList();
                if (fromC9ToC10.Any())
                {
                    c10.Concentration[i] = fromC9ToC10.Sum(x => x.Concent);
                }

                List<Peak> fromC10ToC11 = peaks.Where(x => x.Time > c10Time && x.Time <= c11Time).ToList();
                if (fromC10ToC11.Any())
                {
                    c11.Concentration[i] = fromC10ToC11.Sum(x => x.Concent);
                }

                // Every peak after C11H24 goes into гр. С12, and peaks at or before C5H12 are
                // counted nowhere.
                List<Peak> cFromC12 = peaks.Where(x => x.Time > c11Time).ToList();
                if (cFromC12.Any())
                {
                    c12.Concentration[i] = cFromC12.Sum(x => x.Concent);
                }
            }

            this.DcCheckC6C44Group.Items.Add(c6);
            this.DcCheckC6C44Group.Items.Add(c7);
            this.DcCheckC6C44Group.Items.Add(c8);
            this.DcCheckC6C44Group.Items.Add(c9);
            this.DcCheckC6C44Group.Items.Add(c10);
            this.DcCheckC6C44Group.Items.Add(c11);
            this.DcCheckC6C44Group.Items.Add(c12);

            // The group rows are already in Items when this limit test fails, so an error here
            // leaves their raw, unscaled values behind.
            double c1C5Sum = this.DcCheckC1C5.Items.Sum(x => x.AverageC);

            if ((c1C5Sum + this.WatH2S + this.WatMerk) >= 100)
            {
                this.DcCheckC6C44Group.HasError = true;
                this.DcCheckC6C44Group.Result = string.Format("Сумма компонентов С1-С5 + жидк. сероводород + жидк. меркаптаны = {0}", c1C5Sum + this.WatH2S + this.WatMerk);

                return;
            }

            // Scales each column so the seven groups sum to 100 − c1C5Sum − WatH2S − WatMerk.
            // Example: c1C5Sum 20, WatH2S 0.5 and WatMerk 0.5 leave 79, and a column summing to 40
            // turns a row of 10 into 10 × 79 / 40 = 19.75. A column whose groups are all 0 yields
            // NaN.
            double[] sumC6C44 = new double[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                sumC6C44[i] = this.DcCheckC6C44Group.Items.Sum(x => x.Concentration[i]);
            }

            foreach (DcInitialItemC6C44 itemC6C44 in this.DcCheckC6C44Group.Items)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    itemC6C44.Concentration[i] = itemC6C44.Concentration[i] * (100 - c1C5Sum - this.WatH2S - this.WatMerk) / sumC6C44[i];
                }
            }

            // Here Convergence is a percent of AverageC taken over all columns. Rows are sized to
            // files.Count, so no unused zero slot enters Min.
            foreach (DcInitialItemC6C44 itemC6C44 in this.DcCheckC6C44Group.Items)
            {
                itemC6C44.AverageC = itemC6C44.Concentration.Sum() / files.Count;
                if (itemC6C44.AverageC != 0)
                {
                    itemC6C44.Convergence = (itemC6C44.Concentration.Max() - itemC6C44.Concentration.Min()) * 100 / itemC6C44.AverageC;
                }

                itemC6C44.Tolerance = DcInitialItemC6C44.CalcTolerance(files.Count, itemC6C44.AverageC);
                itemC6C44.True = itemC6C44.Convergence <= itemC6C44.Tolerance;
            }

            // CountPair is set only here, so every early return above leaves it at its initial
            // value.
            this.DcCheckC6C44Group.CountPair = files.Count;
            this.DcCheckC6C44Group.ConcentrationSum = new double[this.DcCheckC6C44Group.CountPair];
            for (int i = 0; i < this.DcCheckC6C44Group.CountPair; i++)
            {
                this.DcCheckC6C44Group.ConcentrationSum[i] = this.DcCheckC6C44Group.Items.Sum(x => x.Concentration[i]);
            }

            this.DcCheckC6C44Group.AverageSum = this.DcCheckC6C44Group.Items.Sum(x => x.AverageC);
        }

        /// <summary>
        /// Finds the alkane by DefaultName, although GetTimeFromPeaks matched times on Name. It
        /// needs times in the first two files, and in the third when count is 3. A failure is
        /// reported into DcCheckC6C44Group only.
        /// </summary>
        private BoilingPointAlkanes GetPoint(string name, int count)
        {
            BoilingPointAlkanes point = this.BoilingPoints.FirstOrDefault(x => x.DefaultName == name);

            if (point == null || point.Time == null || !point.Time[0].HasValue || !point.Time[1].HasValue || (count == 3 && !point.Time[2].HasValue))
            {
                this.DcCheckC6C44Group.HasError = true;
                this.DcCheckC6C44Group.Result = string.Format("Время выхода {0} не задано", name);

                return null;
            }

            return point;
        }

        /// <summary>
        /// Splits the same liquid chromatograms into boiling-range fractions instead of carbon
        /// groups. For each file it fits retention time against boiling temperature from the named
        /// alkane peaks, turns temperature bounds into times, and sums peak Area within each
        /// window. The fractions are then scaled and graded like the group rows.
        /// </summary>
        public void StartDcCheckC6C44Frac()
        {
            Doc wc61 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC61);

            if (wc61 == null)
            {
                this.DcCheckC6C44Frac.HasError = true;
                this.DcCheckC6C44Frac.Result = "Жидк. хроматограмма C6-C44 1 не задана";

                return;
            }

            Doc wc62 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC62);

            if (wc62 == null)
            {
                this.DcCheckC6C44Frac.HasError = true;
                this.DcCheckC6C44Frac.Result = "Жидк. хроматограмма C6-C44 2 не задана";

                return;
            }

            Doc wc63 = this.Docs.FirstOrDefault(x => x.Type == Doc.DocType.WatC63);

            List<Chromatogram> files = new List<Chromatogram> { wc61.Chromatogram, wc62.Chromatogram };

            if (wc63 != null)
            {
                files.Add(wc63.Chromatogram);
            }

            GetTimeFromPeaks(files, this.BoilingPoints);

            for (int i = 0; i < files.Count; i++)
            {
                // Each calibration point has the boiling temperature as X and that file's time as
                // Y. Fewer than two points stops the whole stage, even if earlier files were
                // processed, leaving their rows unscaled.
                List<Point> fraccPoints = this.BoilingPoints.Where(x => x.Time != null && x.Time[i].HasValue).Select(x => new Point(x.Temp, x.Time[i].Value)).ToList();

                if (fraccPoints.Count < 2)
                {
                    this.DcCheckC6C44Frac.HasError = true;
                    this.DcCheckC6C44Frac.Result = "Нет пиков для градуировочного графика";

                    return;
                }

                // Approximate(t) returns the time estimated for temperature t from this file's
                // points.
                ApproximatePoint apprx = new ApproximatePoint(fraccPoints);

                PeeksTable peaks = files[i].Peaks;
                double p45Time = apprx.Approximate(45d);
                double p60Time = apprx.Approximate(60d);
                // Sums use peak Area, not Concent, so the values become percentages only after the
                // scaling below. The first fraction spans 45–60, and the loop adds 47 ten-degree
                // windows from 60–70 to 520–530, giving 48 rows. They are created for the first
                // file and found by name for the rest.
                double c45Conc = peaks.Where(x => x.Time > p45Time && x.Time <= p60Time).Sum(x => x.Area);
                DcInitialItemC6C44 c45Item = this.DcCheckC6C44Frac.Items.FirstOrDefault(x => x.Name == "45-60");
                if (c45Item == null)
                {
                    c45Item = new DcInitialItemC6C44 { Name = "45-60", Concentration = new double[files.Count], MolarMass = 0 };
                    this.DcCheckC6C44Frac.Items.Add(c45Item);
                }

                c45Item.Concentration[i] = c45Conc;

                for (int j = 60; j < 530; j += 10)
                {
                    double pJTime = apprx.Approximate(j);
                    double pJ10Time = apprx.Approximate(j + 10);
                    double concent = peaks.Where(x => x.Time > pJTime && x.Time <= pJ10Time).Sum(x => x.Area);
                    string name = string.Format("{0}-{1}", j, j + 10);

                    DcInitialItemC6C44 item = this.DcCheckC6C44Frac.Items.FirstOrDefault(x => x.Name == name);
                    if (item == null)
                    {
                        item = new DcInitialItemC6C44 { Name = name, Concentration = new double[files.Count], MolarMass = 0 };
                        this.DcCheckC6C44Frac.Items.Add(item);
                    }

                    item.Concentration[i] = concent;
                }
            }

            // As in the group check, the rows are already filled when this test fails, so Items
            // keep unscaled areas on error.
            double c1C5Sum = this.DcCheckC1C5.Items.Sum(x => x.AverageC);

            if ((c1C5Sum + this.WatH2S + this.WatMerk) >= 100)
            {
                this.DcCheckC6C44Frac.HasError = true;
                this.DcCheckC6C44Frac.Result = string.Format("Сумма компонентов С1-С5 + жидк. сероводород + жидк. меркаптаны = {0}", c1C5Sum + this.WatH2S + this.WatMerk);

                return;
            }

            // Same scaling as the group check: a column summing to 400 areas with 79 left over
            // turns a window of 40 into 7.9. A column with no area at all yields NaN.
            double[] sumFrac = new double[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                sumFrac[i] = this.DcCheckC6C44Frac.Items.Sum(x => x.Concentration[i]);
            }

            foreach (DcInitialItemC6C44 itemFrac in this.DcCheckC6C44Frac.Items)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    itemFrac.Concentration[i] = itemFrac.Concentration[i] * (100 - c1C5Sum - this.WatH2S - this.WatMerk) / sumFrac[i];
                }
            }

            foreach (DcInitialItemC6C44 itemFrac in this.DcCheckC6C44Frac.Items)
            {
                itemFrac.AverageC = itemFrac.Concentration.Sum() / files.Count;
                if (itemFrac.AverageC != 0)
                {
                    itemFrac.Convergence = (itemFrac.Concentration.Max() - itemFrac.Concentration.Min()) * 100 / itemFrac.AverageC;
                }

                itemFrac.Tolerance = DcInitialItemC6C44.CalcTolerance(files.Count, itemFrac.AverageC);
                itemFrac.True = itemFrac.Convergence <= itemFrac.Tolerance;
            }

            this.DcCheckC6C44Frac.CountPair = files.Count;
            this.DcCheckC6C44Frac.ConcentrationSum = new double[this.DcCheckC6C44Frac.CountPair];
            for (int i = 0; i < this.DcCheckC6C44Frac.CountPair; i++)
            {
                this.DcCheckC6C44Frac.ConcentrationSum[i] = this.DcCheckC6C44Frac.Items.Sum(x => x.Concentration[i]);
            }

            this.DcCheckC6C44Frac.AverageSum = this.DcCheckC6C44Frac.Items.Sum(x => x.AverageC);
        }

        /// <summary>
        /// Gathers the averaged liquid rows from the C1–C5 and group checks, plus WatH2S and
        /// WatMerk rows, then derives mass, mole share and volume for each. Fraction rows are not
        /// included. Ni = AverageC / MolarMass, Cic is each Ni as a percent of ΣNi, and Mavdc = 100
        /// / ΣNi. Example: 50 % at 16 and 50 % at 32 give Ni 3.125 and 1.5625, Cic 66.67 and 33.33,
        /// and Mavdc 21.33.
        /// </summary>
        public void StartDcCalc()
        {
            if (this.DcCheckC1C5.HasError)
            {
                this.DcCalc.HasError = true;
                this.DcCalc.Result = "Ошибка в проверки ДК C1-C5";

                return;
            }

            if (this.DcCheckC6C44Group.HasError)
            {
                this.DcCalc.HasError = true;
                this.DcCalc.Result = "Ошибка в проверки ДК C6-C44 групповой состав";

                return;
            }

            foreach (DcInitialItemC1C5 item in this.DcCheckC1C5.Items)
            {
                this.DcCalc.Items.Add(new DcItem { Name = item.Name, AverageC = item.AverageC, MolarMass = item.MolarMass });
            }

            foreach (DcInitialItemC6C44 item in this.DcCheckC6C44Group.Items)
            {
                this.DcCalc.Items.Add(new DcItem { Name = item.Name, AverageC = item.AverageC, MolarMass = item.MolarMass });
            }

            // Uses the H2S component's name and molar mass. First throws if Components has no H2S
            // entry.
            if (this.WatH2S != 0)
            {
                GazComponent comp = this.Components.First(x1 => x1.Type == GazComponent.GazType.H2S);
                DcItem item = new DcItem { Name = comp.Name, MolarMass = comp.MolarMass, AverageC = this.WatH2S };
                this.DcCalc.Items.Add(item);
            }

            if (this.WatMerk != 0)
            {
                DcItem item = new DcItem { Name = MerkName, MolarMass = 62.136, AverageC = this.WatMerk };
                this.DcCalc.Items.Add(item);
            }

            // Midc is the row's AverageC percent of Mdc: AverageC 2.5 with Mdc 200 gives 5.
            double ni = 0;
            foreach (DcItem item in this.DcCalc.Items)
            {
                item.Midc = item.AverageC * this.Mdc / 100;
                item.Ni = item.AverageC / item.MolarMass;
                ni += item.Ni;
            }

            double cicSum = 0;
            foreach (DcItem item in this.DcCalc.Items)
            {
                if (ni != 0)
                {
                    item.Cic = item.Ni * 100 / ni;
                }

                cicSum += item.Cic;
            }

            // The total volume Vdc × Pdc × 24.04 / Mavdc is shared out by Cic. When ΣNi is 0,
            // Mavdc and the total stay 0, and Vidc is left unset on every row.
            double vidcSum = 0;
            this.DcCalc.Mavdc = 0;
            if (ni != 0)
            {
                this.DcCalc.Mavdc = 100 / ni;
                vidcSum = (this.Vdc * this.Pdc * 24.04) / this.DcCalc.Mavdc;
            }

            foreach (DcItem dcItem in this.DcCalc.Items)
            {
                if (cicSum != 0)
                {
                    dcItem.Vidc = vidcSum * dcItem.Cic / cicSum;
                }
            }
        }

        /// <summary>
        /// Merges gas and liquid result rows by name, ignoring case: Vigd plus Vidc gives Vikgn,
        /// and Migd plus Midc gives Mikgn. Each is then expressed as a percent of its column total.
        /// The stage runs as long as either source has rows, and a missing side adds 0. Example:
        /// Vigd 2 plus Vidc 3 is 5 of a total 20, so Cikgn is 25.
        /// </summary>
        public void StartKgn1Calc()
        {
            if (this.GdCalc.Items.Count < 1 && this.DcCalc.Items.Count < 1)
            {
                this.Kgn1Calc.HasError = true;
                this.Kgn1Calc.Result = "Таблицы \"Дегазированный конденсат\" и \"Газ дегазации\" не содержат компонентов";

                return;
            }

            double vikgn = 0;
            double mikgn = 0;

            // Names come from both tables in gas-then-liquid order, so Items keeps that order,
            // with liquid-only names after all gas names.
            foreach (string name in this.GdCalc.Items.Select(x => x.Name).Concat(this.DcCalc.Items.Select(x => x.Name)).Distinct())
            {
                GdItem itemGd = this.GdCalc.Items.FirstOrDefault(x => x.Name.ToLower() == name.ToLower());
                DcItem itemDc = this.DcCalc.Items.FirstOrDefault(x => x.Name.ToLower() == name.ToLower());

                Kgn1Item calcItem = new Kgn1Item { Name = name, Vikgn = (itemGd == null ? 0 : itemGd.Vigd) + (itemDc == null ? 0 : itemDc.Vidc), Mikgn = (itemGd == null ? 0 : itemGd.Migd) + (itemDc == null ? 0 : itemDc.Midc) };

                vikgn += calcItem.Vikgn;
                mikgn += calcItem.Mikgn;
                this.Kgn1Calc.Items.Add(calcItem);
            }

            double cikgn1 = 0;
            double xikgn1 = 0;

            foreach (Kgn1Item item in this.Kgn1Calc.Items)
            {
                // Zero totals give 0 shares instead of dividing by zero.
                item.Cikgn = vikgn == 0 ? 0 : item.Vikgn * 100 / vikgn;
                item.Xikgn = mikgn == 0 ? 0 : item.Mikgn * 100 / mikgn;
                // Dikgn takes CalcDelta's result as a percent of Xikgn: a delta of 2 at Xikgn 50
                // gives 0.01 × 2 × 50 = 1.
                item.Dikgn = 0.01 * Kgn1Item.CalcDelta(item.Xikgn) * item.Xikgn;

                cikgn1 += item.Cikgn;
                xikgn1 += item.Xikgn;
            }

            this.Kgn1Calc.SumV = vikgn;
            this.Kgn1Calc.SumC = cikgn1;
            this.Kgn1Calc.SumM = mikgn;
            this.Kgn1Calc.SumX = xikgn1;
        }

        /// <summary>
        /// Builds a table in a fixed layout: all C1C5 components in Components order, then the
        /// eleven fixedItems rows. Gas AverageC becomes Cigd and liquid AverageC becomes Xidc,
        /// matched by name ignoring case. Gas mass shares and liquid mole shares are then
        /// recomputed from these values.
        /// </summary>
        public void StartKgn2Calc()
        {
            if (this.GdCalc.Items.Count < 1 && this.DcCalc.Items.Count < 1)
            {
                this.Kgn2Calc.HasError = true;
                this.Kgn2Calc.Result = "Таблицы \"Конденсат газовый\" и \"Газ деградации\" не содержат компонентов";

                return;
            }

            // First throws if Components lacks an N2, H2S or CO2 entry, so the stage needs all
            // three.
            GazComponent gazN2 = this.Components.First(x => x.Type == GazComponent.GazType.N2);
            GazComponent gazH2S = this.Components.First(x => x.Type == GazComponent.GazType.H2S);
            GazComponent gazCO2 = this.Components.First(x => x.Type == GazComponent.GazType.CO2);
            List<GazComponent> gazC1C5 = this.Components.Where(x => x.Type == GazComponent.GazType.C1C5).ToList();

            // A C1C5 component found in neither table still gets a row with zero Cigd and Xidc, so
            // the row count does not depend on which peaks were measured.
            foreach (GazComponent comp in gazC1C5)
            {
                GdItem itemGd = this.GdCalc.Items.FirstOrDefault(x => x.Name.ToLower() == comp.Name.ToLower());
                DcItem itemDc = this.DcCalc.Items.FirstOrDefault(x => x.Name.ToLower() == comp.Name.ToLower());

                Kgn2Item kgn2Item = new Kgn2Item { Name = comp.Name, MolarMass = comp.MolarMass };
                if (itemGd != null)
                {
                    kgn2Item.Cigd = itemGd.AverageC;
                }

                if (itemDc != null)
                {
                    kgn2Item.Xidc = itemDc.AverageC;
                }

                this.Kgn2Calc.Items.Add(kgn2Item);
            }

            // These names must equal the gas and liquid row names, ignoring case, to pick up
            // values. A name found in neither table keeps zeros.
            Kgn2Item[] fixedItems =
                {
                    new Kgn2Item { Name = "гр. С6", MolarMass = 86.177 },
                    new Kgn2Item { Name = "гр. С7", MolarMass = 100.204 },
                    new Kgn2Item { Name = "гр. С8", MolarMass = 114.23 },
                    new Kgn2Item { Name = "гр. С9", MolarMass = 128.26 },
                    new Kgn2Item { Name = "гр. С10", MolarMass = 142.29 },
                    new Kgn2Item { Name = "гр. С11", MolarMass = 156.31 },
                    new Kgn2Item { Name = "гр. С12", MolarMass = 170.33 },
                    new Kgn2Item { Name = gazN2.Name, MolarMass = gazN2.MolarMass },
                    new Kgn2Item { Name = gazCO2.Name, MolarMass = gazCO2.MolarMass },
                    new Kgn2Item { Name = gazH2S.Name, MolarMass = gazH2S.MolarMass },
                    new Kgn2Item { Name = MerkName, MolarMass = 62.136 }
                };

            foreach (Kgn2Item kgn2Item in fixedItems)
            {
                GdItem itemGd = this.GdCalc.Items.FirstOrDefault(x => x.Name.ToLower() == kgn2Item.Name.ToLower());
                DcItem itemDc = this.DcCalc.Items.FirstOrDefault(x => x.Name.ToLower() == kgn2Item.Name.ToLower());

                if (itemGd != null)
                {
                    kgn2Item.Cigd = itemGd.AverageC;
                }

                if (itemDc != null)
                {
                    kgn2Item.Xidc = itemDc.AverageC;
                }

                this.Kgn2Calc.Items.Add(kgn2Item);
            }

            // sumCigdMi is Σ Cigd × MolarMass, and niNiC5C12 is Σ Xidc / MolarMass over every row.
            // Example for Xigd: Cigd 90 at mass 16 and 10 at mass 44 give 1440 and 440, a sum of
            // 1880, so Xigd is 76.6 and 23.4.
            double sumCigdMi = this.Kgn2Calc.Items.Sum(x => x.Cigd * x.MolarMass);
            double niNiC5C12 = this.Kgn2Calc.Items.Sum(x => x.Xidc / x.MolarMass);
            // Migd = Xigd × Mgd / Mdc × 10: Mgd 5, Mdc 100 and Xigd 76.6 give 38.3. When Mdc is 0,
            // dc stays 0 and every Migd is 0.
            double dc = 0;
            if (this.Mdc != 0)
            {
                dc = this.Mgd / this.Mdc;
            }

            foreach (Kgn2Item kgn2Item in this.Kgn2Calc.Items)
            {
                if (sumCigdMi != 0)
                {
                    kgn2Item.Xigd = (kgn2Item.Cigd * kgn2Item.MolarMass) * 100 / sumCigdMi;
                    kgn2Item.Migd = kgn2Item.Xigd * dc * 1000 / 100;
                }

                // Midc is always set, as Xidc × 10, so Xidc 2.5 gives 25, even when the two shared
                // sums are 0.
                kgn2Item.Midc = kgn2Item.Xidc * 1000 / 100;

                if (niNiC5C12 != 0)
                {
                    kgn2Item.Cidc = (kgn2Item.Xidc / kgn2Item.MolarMass) * 100 / niNiC5C12;
                }
            }

            this.Kgn2Calc.SumCigd = this.Kgn2Calc.Items.Sum(x => x.Cigd);
            this.Kgn2Calc.SumXigd = this.Kgn2Calc.Items.Sum(x => x.Xigd);
            this.Kgn2Calc.SumMigd = this.Kgn2Calc.Items.Sum(x => x.Migd);
            this.Kgn2Calc.SumXidc = this.Kgn2Calc.Items.Sum(x => x.Xidc);
            this.Kgn2Calc.SumMidc = this.Kgn2Calc.Items.Sum(x => x.Midc);
            this.Kgn2Calc.SumCidc = this.Kgn2Calc.Items.Sum(x => x.Cidc);
            // SumItems reads Items by position, so it has to be built after every per-row value is
            // set.
            this.Kgn2Calc.SumItems = this.GetSumKgn2Item().ToList();
            this.Kgn2Calc.SumCigdMi = sumCigdMi;
            // Gf1 and Gf2 are Vgd and Mgd divided by Mdc, and both are 0 when Mdc is 0.
            this.Kgn2Calc.Gf1 = this.Mdc == 0 ? 0 : this.Vgd / this.Mdc;
            this.Kgn2Calc.Gf2 = this.Mdc == 0 ? 0 : this.Mgd / this.Mdc;
        }

        /// <summary>
        /// Sums rows of Kgn2Calc.Items by fixed position. The positions assume the C1C5 components
        /// come first, in the order Components yields them, followed by the eleven rows of the
        /// fixedItems array in StartKgn2Calc. Reordering either list, or changing how many C1C5
        /// components there are, moves what each range covers. At least 16 rows are needed, or the
        /// indexer throws.
        /// </summary>
        private IEnumerable<Kgn2Item> GetSumKgn2Item()
        {
            List<Kgn2Item> items = new List<Kgn2Item>();

            // Adds the raw column values of positions 2 to 4 into one row. These are percentages
            // added together, not recomputed.
            Kgn2Item kgn2 = new Kgn2Item { Name = "С3+4" };
            for (int i = 2; i <= 4; i++)
            {
                kgn2.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2);

            // The later ranges start at 9, 10, 11 and 13, all ending at 15. If Components holds
            // nine C1C5 entries, positions 9–15 are гр. С6 to гр. С12, and positions 16–19 (N2,
            // CO2, H2S, MerkName) are never summed.
            Kgn2Item kgn2_5 = new Kgn2Item { Name = "гр. С5+" };
            for (int i = 5; i <= 15; i++)
            {
                kgn2_5.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2_5.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2_5.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2_5.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2_5.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2_5.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2_5);

            Kgn2Item kgn2_6 = new Kgn2Item { Name = "гр. С6+" };
            for (int i = 9; i <= 15; i++)
            {
                kgn2_6.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2_6.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2_6.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2_6.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2_6.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2_6.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2_6);

            Kgn2Item kgn2_7 = new Kgn2Item { Name = "гр. С7+" };
            for (int i = 10; i <= 15; i++)
            {
                kgn2_7.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2_7.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2_7.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2_7.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2_7.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2_7.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2_7);

            Kgn2Item kgn2_8 = new Kgn2Item { Name = "гр. С8+" };
            for (int i = 11; i <= 15; i++)
            {
                kgn2_8.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2_8.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2_8.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2_8.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2_8.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2_8.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2_8);

            Kgn2Item kgn2_10 = new Kgn2Item { Name = "гр. С10+" };
            for (int i = 13; i <= 15; i++)
            {
                kgn2_10.Cigd += this.Kgn2Calc.Items[i].Cigd;
                kgn2_10.Xigd += this.Kgn2Calc.Items[i].Xigd;
                kgn2_10.Migd += this.Kgn2Calc.Items[i].Migd;
                kgn2_10.Xidc += this.Kgn2Calc.Items[i].Xidc;
                kgn2_10.Midc += this.Kgn2Calc.Items[i].Midc;
                kgn2_10.Cidc += this.Kgn2Calc.Items[i].Cidc;
            }

            items.Add(kgn2_10);

            return items;
        }

        /// <summary>
        /// Adds each Kgn2 row's gas and liquid masses into Mikgn. It then rescales to mass percent
        /// Xikgn, converts to Ni = Xikgn / MolarMass and mole percent Cikgn, and sets Mavg = 100 /
        /// ΣNi. Example: Mikgn 30 and 70 at masses 16 and 44 give Ni 1.875 and 1.591, Cikgn 54.1
        /// and 45.9, and Mavg 28.85.
        /// </summary>
        public void StartKgn3Calc()
        {
            // Kgn2 always adds at least its eleven fixed rows unless it returned early, so this
            // test catches exactly that early return.
            if (this.Kgn2Calc.Items.Count < 1)
            {
                this.Kgn3Calc.HasError = true;
                this.Kgn3Calc.Result = "Таблица \"КГН сп.1\" не содержат компонентов";

                return;
            }

            foreach (Kgn2Item item in this.Kgn2Calc.Items)
            {
                this.Kgn3Calc.Items.Add(new Kgn3Item { Name = item.Name, MolarMass = item.MolarMass, Mikgn = item.Migd + item.Midc });
            }

            double sumMikgn = this.Kgn3Calc.Items.Sum(x => x.Mikgn);
            double ni = 0;
            // When the total mass is 0, no shares are set and Mavg comes out as 0.
            if (sumMikgn != 0)
            {
                foreach (Kgn3Item item in this.Kgn3Calc.Items)
                {
                    item.Xikgn = item.Mikgn * 100 / sumMikgn;
                    item.Ni = item.Xikgn / item.MolarMass;
                    ni += item.Ni;
                }

                foreach (Kgn3Item item in this.Kgn3Calc.Items)
                {
                    item.Cikgn = item.Ni * 100 / ni;
                    item.Dikgn = 0.01 * Kgn3Item.CalcDelta(item.Xikgn) * item.Xikgn;
                }
            }

            this.Kgn3Calc.SumMikgn = this.Kgn3Calc.Items.Sum(x => x.Mikgn);
            this.Kgn3Calc.SumCikgn = this.Kgn3Calc.Items.Sum(x => x.Cikgn);
            this.Kgn3Calc.SumXikgn = this.Kgn3Calc.Items.Sum(x => x.Xikgn);
            this.Kgn3Calc.SumItems = this.GetSumKgn3Item().ToList();
            this.Kgn3Calc.Mavg = ni == 0 ? 0 : 100 / ni;
        }

        /// <summary>
        /// Uses the same fixed positions as GetSumKgn2Item, so the same row-order and row-count
        /// conditions apply, and a change to the ranges has to be made in both methods.
        /// </summary>
        private IEnumerable<Kgn3Item> GetSumKgn3Item()
        {
            List<Kgn3Item> items = new List<Kgn3Item>();

            Kgn3Item kgn3 = new Kgn3Item { Name = "С3+4" };
            for (int i = 2; i <= 4; i++)
            {
                kgn3.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3);

            Kgn3Item kgn3_5 = new Kgn3Item { Name = "гр. С5+" };
            for (int i = 5; i <= 15; i++)
            {
                kgn3_5.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3_5.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3_5.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3_5);

            Kgn3Item kgn3_6 = new Kgn3Item { Name = "гр. С6+" };
            for (int i = 9; i <= 15; i++)
            {
                kgn3_6.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3_6.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3_6.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3_6);

            Kgn3Item kgn3_7 = new Kgn3Item { Name = "гр. С7+" };
            for (int i = 10; i <= 15; i++)
            {
                kgn3_7.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3_7.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3_7.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3_7);

            Kgn3Item kgn3_8 = new Kgn3Item { Name = "гр. С8+" };
            for (int i = 11; i <= 15; i++)
            {
                kgn3_8.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3_8.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3_8.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3_8);

            Kgn3Item kgn3_10 = new Kgn3Item { Name = "гр. С10+" };
            for (int i = 13; i <= 15; i++)
            {
                kgn3_10.Mikgn += this.Kgn3Calc.Items[i].Mikgn;
                kgn3_10.Cikgn += this.Kgn3Calc.Items[i].Cikgn;
                kgn3_10.Xikgn += this.Kgn3Calc.Items[i].Xikgn;
            }

            items.Add(kgn3_10);

            return items;
        }

        /// <summary>
        /// Builds a table of light components followed by boiling-range fractions. Light rows take
        /// liquid AverageC from DcCalc as Cidc and Kgn1's Xikgn as Fikgn. Each fraction row takes
        /// its liquid average and scales it by the ratio of the group rows' Kgn1 share to their
        /// liquid share.
        /// </summary>
        public void StartKgn4Calc()
        {
            if (this.DcCheckC1C5.HasError)
            {
                this.Kgn4Calc.HasError = true;
                this.Kgn4Calc.Result = "Ошибка в проверки ДК C1-C5";

                return;
            }

            if (this.DcCheckC6C44Frac.HasError)
            {
                this.Kgn4Calc.HasError = true;
                this.Kgn4Calc.Result = "Ошибка в проверки ДК C6-C44 фракционный состав";

                return;
            }

            if (this.Kgn3Calc.Items.Count < 1)
            {
                this.Kgn4Calc.HasError = true;
                this.Kgn4Calc.Result = "Нет данных в таблице КГН способ 2";

                return;
            }

            // Both sums cover every row whose name starts with "гр.", whatever the variable names
            // say. Example: group rows at 60 in DcCalc and 45 in Kgn1 give a factor of 0.75, so a
            // fraction averaging 4 gets Fikgn 3.
            double sumC9C44 = this.DcCalc.Items.Where(x => x.Name.StartsWith("гр.")).Sum(x => x.AverageC);
            double c9C44 = this.Kgn1Calc.Items.Where(x => x.Name.StartsWith("гр.")).Sum(x => x.Xikgn);

            // Rows follow Components order, filtered to types C1, CO2, H2S and N2, with the
            // MerkName row last. A name found in neither source keeps zero values.
            List<string> names = this.Components.Where(x => x.Type == GazComponent.GazType.C1
                                                            || x.Type == GazComponent.GazType.CO2
                                                            || x.Type == GazComponent.GazType.H2S
                                                            || x.Type == GazComponent.GazType.N2).Select(x => x.Name).ToList();
            names.Add(MerkName);

            foreach (string name in names)
            {
                Kgn4Item item = new Kgn4Item { Name = name };

                DcItem dcCalcItem = this.DcCalc.Items.FirstOrDefault(x => x.Name.ToLower() == item.Name.ToLower());
                if (dcCalcItem != null)
                {
                    item.Cidc = dcCalcItem.AverageC;
                }

                Kgn1Item kgn1Item = this.Kgn1Calc.Items.FirstOrDefault(x => x.Name.ToLower() == item.Name.ToLower());
                if (kgn1Item != null)
                {
                    item.Fikgn = kgn1Item.Xikgn;
                }

                this.Kgn4Calc.Items.Add(item);
            }

            // Every fraction row is copied, including those with a zero average, and Fikgn is 0
            // when the liquid group sum is 0.
            foreach (DcInitialItemC6C44 itemC6C44 in this.DcCheckC6C44Frac.Items)
            {
                this.Kgn4Calc.Items.Add(new Kgn4Item { Name = itemC6C44.Name, Cidc = itemC6C44.AverageC, Fikgn = sumC9C44 == 0 ? 0 : itemC6C44.AverageC * c9C44 / sumC9C44 });
            }

            foreach (Kgn4Item item in this.Kgn4Calc.Items)
            {
                item.Dikgn = 0.01 * Kgn4Item.CalcDelta(item.Fikgn) * item.Fikgn;
            }

            this.Kgn4Calc.SumCidc = this.Kgn4Calc.Items.Sum(x => x.Cidc);
            this.Kgn4Calc.SumFikgn = this.Kgn4Calc.Items.Sum(x => x.Fikgn);
        }

        /// <summary>
        /// Builds a cumulative curve from the fraction averages, then reads temperatures off it at
        /// 21 points: 0.5 %, 5 % to 95 % in steps of 5, and 99.5 %. Example: "45-60" averaging 2
        /// and then "60-70" averaging 3 give the points (2, 60) and (5, 70).
        /// </summary>
        private void DistTable()
        {
            double cumulative = 0;
            List<Point> points = new List<Point>();

            // Rows with a zero average are skipped, so no two points share the same cumulative
            // value.
            foreach (DcInitialItemC6C44 itemC6C44 in this.DcCheckC6C44Frac.Items.Where(x => x.AverageC != 0))
            {
                cumulative += itemC6C44.AverageC;
                double temp = 0;
                // The temperature is the part of the name after the first '-'. A name that does
                // not parse leaves temp at 0.
                double.TryParse(itemC6C44.Name.Substring(itemC6C44.Name.IndexOf('-') + 1), out temp);

                points.Add(new Point(cumulative, temp));
            }

            if (points.Count < 2)
            {
                this.DistTableCheck.HasError = true;
                this.DistTableCheck.Result = "Недостаточно данных";

                return;
            }

            // X is the cumulative percent and Y the temperature, so Approximate maps a percent to
            // a temperature.
            ApproximatePoint apprx = new ApproximatePoint(points);

            // Requests below the first or above the last cumulative value go to ApproximatePoint
            // as they are.
            this.DistTableCheck.Items.Add(new Point(0.5, apprx.Approximate(0.5)));
            for (int i = 5; i < 100; i += 5)
            {
                this.DistTableCheck.Items.Add(new Point(i, apprx.Approximate(i)));
            }

            this.DistTableCheck.Items.Add(new Point(99.5, apprx.Approximate(99.5)));
        }

        /// <summary>
        /// Writes peak concentrations into the given slot of each row. If several docs share one
        /// slot, the last doc read wins for any component they both have.
        /// </summary>
        public void GetGdComponent(List<Doc> docs, int slot)
        {
            // First throws if Components lacks an N2, O2, C6 or C7 entry, even when no peak uses
            // it.
            GazComponent gazN2 = this.Components.First(x => x.Type == GazComponent.GazType.N2);
            GazComponent gazO2 = this.Components.First(x => x.Type == GazComponent.GazType.O2);
            GazComponent gazC6 = this.Components.First(x => x.Type == GazComponent.GazType.C6);
            GazComponent gazC7 = this.Components.First(x => x.Type == GazComponent.GazType.C7);
            List<GazComponent> gazCs = this.Components.Where(x => x.Type == GazComponent.GazType.C1 || x.Type == GazComponent.GazType.H2S || x.Type == GazComponent.GazType.CO2).ToList();

            foreach (Doc doc in docs)
            {
                List<Peak> peaks = doc.Chromatogram.Peaks.Where(x => !string.IsNullOrEmpty(x.Comment)).ToList();

                // A document with an N2 peak is read only for N2, and all other components are
                // read only from documents without one. N2 and the other rows in a single slot can
                // therefore come from different documents of the same group.
                Peak peakN2 = peaks.FirstOrDefault(x => x.Comment.ToLower() == gazN2.Name.ToLower());

                if (peakN2 != null)
                {
                    GdInitialItem n2Item = this.GdCheck.Items.FirstOrDefault(x => x.Name.ToLower() == gazN2.Name.ToLower());
                    if (n2Item == null)
                    {
                        n2Item = new GdInitialItem { Name = gazN2.Name, MolarMass = gazN2.MolarMass, Concentration = new double[3] };
                        this.GdCheck.Items.Add(n2Item);
                    }

                    Peak peakO2 = peaks.FirstOrDefault(x => x.Comment.ToLower() == gazO2.Name.ToLower());
                    // N2 is reduced by 3.57 times the O2 peak's Concent and floored at 0. Example:
                    // N2 5.0 with O2 1.0 gives 1.43, and with O2 2.0 gives 0.
                    n2Item.Concentration[slot] = peakO2 != null ? Math.Max(peakN2.Concent - 3.57 * peakO2.Concent, 0) : peakN2.Concent;
                }
                else
                {
                    // Picks up C1-type, H2S and CO2 components by exact name, ignoring case. A
                    // repeated comment leaves the last matching peak in the slot.
                    foreach (GazComponent comp in gazCs)
                    {
                        foreach (Peak peak in peaks)
                        {
                            if (peak.Comment.ToLower() == comp.Name.ToLower())
                            {
                                GdInitialItem item = this.GdCheck.Items.FirstOrDefault(x => x.Name.ToLower() == comp.Name.ToLower());
                                if (item == null)
                                {
                                    item = new GdInitialItem { Name = comp.Name, MolarMass = comp.MolarMass, Concentration = new double[3] };
                                    this.GdCheck.Items.Add(item);
                                }

                                item.Concentration[slot] = peak.Concent;
                            }
                        }
                    }

                    // Every peak whose lower-cased comment starts with "c6", written in Latin or
                    // Cyrillic letters, or equals the C6 component's name, is summed into one гр.
                    // С6 row. С7 is handled the same way below.
                    List<Peak> c6s = peaks.Where(
                            x => x.Comment.ToLower().StartsWith("c6")
                                 || x.Comment.ToLower().StartsWith("с6")
                                 || x.Comment.ToLower() == gazC6.Name.ToLower()).ToList();

                    if (c6s.Count > 0)
                    {
                        GdInitialItem c6Item = this.GdCheck.Items.FirstOrDefault(x => x.Name == "гр. С6");
                        if (c6Item == null)
                        {
                            c6Item = new GdInitialItem { Name = "гр. С6", MolarMass = 86.177, Concentration = new double[3] };
                            this.GdCheck.Items.Add(c6Item);
                        }

                        c6Item.Concentration[slot] = c6s.Sum(x => x.Concent);
                    }

                    List<Peak> c7s = peaks.Where(
                            x => x.Comment.ToLower().StartsWith("c7")
                                 || x.Comment.ToLower().StartsWith("с7")
                                 || x.Comment.ToLower() == gazC7.Name.ToLower()).ToList();

                    if (c7s.Count > 0)
                    {
                        GdInitialItem c7Item = this.GdCheck.Items.FirstOrDefault(x => x.Name == "гр. С7");
                        if (c7Item == null)
                        {
                            c7Item = new GdInitialItem { Name = "гр. С7", MolarMass = 100.204, Concentration = new double[3] };
                            this.GdCheck.Items.Add(c7Item);
                        }

                        c7Item.Concentration[slot] = c7s.Sum(x => x.Concent);
                    }
                }
            }
        }

        /// <summary>
        /// Resets every alkane's Time to a fresh array of nullable times, one per file. For each
        /// peak it then stores the time under the first alkane whose Name matches ignoring case. It
        /// changes the objects passed in and returns nothing.
        /// </summary>
        public static void GetTimeFromPeaks(List<Chromatogram> files, IEnumerable<BoilingPointAlkanes> alkanes)
        {
            List<BoilingPointAlkanes> boilingPoints = alkanes.ToList();

            foreach (BoilingPointAlkanes alkane in boilingPoints)
            {
                alkane.Time = new double?[files.Count];
            }

            for (int i = 0; i < files.Count; i++)
            {
                foreach (Peak peak in files[i].Peaks)
                {
                    foreach (BoilingPointAlkanes alkane in boilingPoints)
                    {
                        // Peaks are walked in order, so a later peak with the same name overwrites
                        // an earlier time in that file.
                        if (!string.IsNullOrEmpty(peak.Comment) && peak.Comment.ToLower() == alkane.Name.ToLower())
                        {
                            alkane.Time[i] = peak.Time;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares exactly two Calib chromatograms. For every peak comment found in either one, it
        /// computes the factor Concent / Area in each, their mean, and their relative difference in
        /// percent, then grades that against GetLimit of the first document's Concent. Example: K1
        /// 0.50 and K2 0.52 give Kavg 0.51 and Delt 3.92.
        /// </summary>
        public void RecalcCalib()
        {
            this.CalibCheck = new CalibCheck { Items = new List<CalibItem>() };

            List<Doc> calibDocs = this.Docs.Where(x => x.Type == Doc.DocType.Calib).ToList();

            if (calibDocs.Count != 2)
            {
                this.CalibCheck.HasError = true;
                this.CalibCheck.Result = "Неправильное количество хроматограмм";

                return;
            }

            // Comments are compared exactly here, unlike the case-insensitive matching elsewhere.
            // A name missing from either document stops the loop with an error, and the rows added
            // so far stay in Items.
            IEnumerable<string> names = calibDocs[0].Chromatogram.Peaks.Select(x => x.Comment).Concat(calibDocs[1].Chromatogram.Peaks.Select(x => x.Comment)).Distinct();
            foreach (string name in names)
            {
                CalibItem item = new CalibItem { Name = name };
                Peak peak1 = calibDocs[0].Chromatogram.Peaks.FirstOrDefault(x => x.Comment == item.Name);
                if (peak1 == null)
                {
                    this.CalibCheck.HasError = true;
                    this.CalibCheck.Result = "Компонента <" + item.Name + "> нет на 1 хромотограмме.";

                    return;
                }

                Peak peak2 = calibDocs[1].Chromatogram.Peaks.FirstOrDefault(x => x.Comment == item.Name);
                if (peak2 == null)
                {
                    this.CalibCheck.HasError = true;
                    this.CalibCheck.Result = "Компонента <" + item.Name + "> нет на 2 хромотограмме.";

                    return;
                }

                // A zero Area leaves that factor unset, so Kavg then averages the other factor
                // with it.
                if (peak1.Area != 0)
                {
                    item.K1 = peak1.Concent / peak1.Area;
                }

                if (peak2.Area != 0)
                {
                    item.K2 = peak2.Concent / peak2.Area;
                }

                item.Kavg = (item.K1 + item.K2) / 2;
                if (item.Kavg != 0)
                {
                    item.Delt = (Math.Abs(item.K1 - item.K2) / item.Kavg) * 100;
                }

                item.Limit = CalibItem.GetLimit(peak1.Concent);
                // Grade needs Delt to be strictly below Limit, whereas the other checks accept a
                // convergence equal to the tolerance.
                item.Grade = item.Delt < item.Limit;

                this.CalibCheck.Items.Add(item);
            }
        }
    }
}
