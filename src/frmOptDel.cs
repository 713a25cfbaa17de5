/*
 * Reads bar and piece lengths from the Excel worksheet, packs pieces into bars with a randomized
 * subset search, and writes the cut plan back to a results sheet. cmdOptimize_Click checks cell
 * A11 to decide whether pieces carry a material label, fills the form's lists through LoadProblemP
 * or LoadProblemR2, and starts backgroundWorker1. DoWork then runs one of four controllers, chosen
 * by rdoReverse and blnMatTypes, and RunWorkerCompleted writes the lists with SaveToExcel or
 * SaveToExcel2 and closes the window. Each controller walks the sorted bars, asks a FindBestFFit
 * or FindBestFFitType overload for a 0/1 mask over the remaining pieces, and moves the chosen
 * pieces into parallel result lists under a group number. The cancel button and window closing set
 * blnKill, which every loop polls. FastVsWaste, started by cmdRun, is a separate synchronous path
 * that does the whole read, pack and write on the window thread.
 */
using ExcelDna.Integration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Opt_Del
{
    /// <summary>
    ///  Main Windows Form.
    /// </summary>
    public partial class frmOptDel : Form
    {
        //
        //Global variables
        private List<double> lstProblems = new List<double>();
        /// <summary>
        /// Bar lengths read from columns E:F. Each copy of a bar is one entry, and the load methods
        /// sort the list ascending, so controllers offer the shortest bars first and each bar is a
        /// target exactly once per pass.
        /// </summary>
        private List<double> lstPics = new List<double>();
        /// <summary>
        /// Group number of the bar that received each placed piece; kept index-aligned with
        /// lstResults and lstResultsSz, one entry per placed piece.
        /// </summary>
        private List<int> lstGroups = new List<int>();
        /// <summary>
        /// Length of each placed piece. In the loaded paths it still includes dblEmptyStockRef,
        /// which the save methods subtract before writing.
        /// </summary>
        private List<Double> lstResults = new List<double>();
        /// <summary>
        /// Group number for each entry of lstWaste, at the same index.
        /// </summary>
        private List<int> lstWasteGroups = new List<int>();
        /// <summary>
        /// For each bar that received at least one piece, the bar length minus the summed lengths
        /// placed on it; e.g. a 6000 bar holding 2500 and 3000 gives 500.
        /// </summary>
        private List<double> lstWaste = new List<double>();
        /// <summary>
        /// Whole lengths of bars that received no piece at all; these are kept apart from lstWaste
        /// and are not part of the waste total.
        /// </summary>
        private List<double> lstWasteVol = new List<double>();
        /// <summary>
        /// Bar length repeated for every piece placed on it, aligned with lstResults.
        /// </summary>
        private List<double> lstResultsSz = new List<double>();
        /// <summary>
        /// Ascending copy of the pieces that FastFit restores before each trial, so every trial
        /// starts from the same set.
        /// </summary>
        private List<double> lstProblemsOrig = new List<double>();

        /// <summary>
        /// Labeled counterpart of lstProblemsOrig used by FastFit_Type.
        /// </summary>
        List<LabeledValue> lstProblemsOrigRev = new List<LabeledValue>();
        /// <summary>
        /// Pieces with their material labels, used instead of lstProblems whenever blnMatTypes is
        /// true; controllers remove entries as they place them.
        /// </summary>
        List<LabeledValue> lstProblemsRev = new List<LabeledValue>();
        /// <summary>
        /// Label of each placed piece in the labeled paths, aligned with lstResults so SaveToExcel2
        /// can write it in the same row.
        /// </summary>
        List<string> lstWasteTypeRev = new List<string>();

        /// <summary>
        /// The Hold lists are a snapshot of the best trial so far in FastFit and FastFit_Type;
        /// after the last trial they are copied back over the working lists.
        /// </summary>
        private List<double> lstProblemsHold = new List<double>();
        private List<int> lstResultsGrpsHold = new List<int>();
        private List<double> lstResultsHHold = new List<double>();
        private List<int> lstWasteGroupsHold = new List<int>();
        private List<double> lstResultsHoldW = new List<double>();
        private List<double> lstWasteVolHold = new List<double>();
        private List<double> lstResultsSzHold = new List<double>();
        /// <summary>
        /// Unplaced labeled pieces of the best trial, restored into lstProblemsRev at the end of
        /// FastFit_Type.
        /// </summary>
        List<LabeledValue> lstProblemsHoldRev = new List<LabeledValue>();
        /// <summary>
        /// Labels of the best trial's placed pieces, restored into lstWasteTypeRev.
        /// </summary>
        List<string> lstWasteTypeHoldRev = new List<string>();

        /// <summary>
        /// Reset to the current time at the start of each load.
        /// </summary>
        private DateTime dtmStart = DateTime.Now;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdoSmall;
        private System.Windows.Forms.RadioButton rdoMed;
        private System.Windows.Forms.RadioButton rdoBig;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdoOri;
        private System.Windows.Forms.RadioButton rdoReverse;

        private Label lblProg;
        /// <summary>
        /// Two generators with separate roles: ranNumber supplies the mask bits through next, and
        /// Rnd drives the Shuffle overloads.
        /// </summary>
        Random ranNumber = new Random();
        Random Rnd = new Random();
        /// <summary>
        /// Allowance read from cell C8. It is added to every piece length on load, so it counts
        /// against the bar, and subtracted again when lengths are written; 0 when C8 is blank.
        /// </summary>
        double dblEmptyStockRef;
        double dblCut = 0;
        /// <summary>
        /// Lowest total waste among snapshots kept so far. It is not reset between runs, but the
        /// first trial of each run always overwrites it.
        /// </summary>
        double dblCutMax =0;
        /// <summary>
        /// Cancellation flag polled by every controller loop; set by cmdClose_Click and
        /// frmOptDel_FormClosing, cleared only by cmdRun_Click.
        /// </summary>
        bool blnKill;
        /// <summary>
        /// True when A11 holds a value; selects the labeled lists, the _Type controllers and
        /// SaveToExcel2.
        /// </summary>
        bool blnMatTypes;
        /// <summary>
        /// Cap on expanded piece count at load time, and the row limit the save methods check and
        /// clear down to.
        /// </summary>
        int intGrpStock = 20000;
        /// <summary>
        /// Multiplier 1, 2 or 4 taken from the size radio buttons; it scales the trial counts in
        /// every FindBestFFit and FindBestFFitType overload.
        /// </summary>
        int intGrpOptQty = 1;

        public frmOptDel()
        {
            // Controls must exist before the title is set; frmOptDel_Load may later append to this
            // title.
            InitializeComponent();

            this.Text = AppInfo.ProductTitle;
        }

        /// <summary>
        /// Mark the window title when the product is not activated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmOptDel_Load(object sender, EventArgs e)
        {
            // The title gets a decoded suffix only when the string returned by key.ht differs from
            // a fixed decoded value; key.az is called first with a decoded prefix joined to the
            // product title.
            LicenseChecker key = new LicenseChecker();
            key.az(StringDecoder.bt(575180893) + AppInfo.ProductTitle);
            string SerialNum;
            SerialNum = key.ht(StringDecoder.bt(575180921));
            if (SerialNum != StringDecoder.bt(575180899))
            {
                this.Text += StringDecoder.bt(575181708);
            }
        }

        /// <summary>
        /// Show the 'About' window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdAbout_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks this window until the About window closes.
            frmAbout frmAbt = new frmAbout();
            frmAbt.StartPosition = FormStartPosition.CenterParent;
            frmAbt.ShowDialog();
        }

        /// <summary>
        /// Run the optimization.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdRun_Click(object sender, EventArgs e)
        {
            //Just in case the progress bar is hidden behind the main window
            Application.DoEvents();

            //Clear the abort flag
            blnKill = false;
            // FastVsWaste runs on this thread; it returns false only when blnKill is seen between
            // bars. The window closes whichever message is shown, and the designer starts this
            // button hidden.
            if (FastVsWaste())
            {
                MessageBox.Show("Run Completed");
            }
            else
            {
                MessageBox.Show("Run Cancelled");
            }
            this.Close();
            return;
        }

        /// <summary>
        /// Load the problem and start the optimization in the background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdOptimize_Click(object sender, EventArgs e)
        {
            try
            {
                // Showing Cancel and disabling Optimize before loading means RunWorkerAsync is not
                // called a second time while the worker is busy, which would throw.
                cmdClose.Visible = true;
                cmdOptimize.Enabled = false;

                //A value in the first column means the pieces carry a material type
                ExcelReference xlsRef = new ExcelReference(10, 0);
                // Any non-empty value in A11, text or number, switches to the labeled path that
                // reads the material label from column A.
                object cellRef = xlsRef.GetValue();
                if (cellRef is ExcelEmpty)
                {
                    blnMatTypes = false;
                    LoadProblemP();
                }
                else
                {
                    blnMatTypes = true;
                    LoadProblemR2();
                }
                // The lists are filled here on the window thread before the worker starts, so the
                // controllers only read form fields and never touch the sheet.
                backgroundWorker1.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Load errors such as wrong headers, a non-numeric cell or the piece cap end up
                // here, and the worker is never started.
                MessageBox.Show(ex.Message, AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Abort the calculations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending, which the loops do not read; they stop on
            // blnKill, the controller returns false and DoWork reports the run as cancelled.
            blnKill = true;
            this.backgroundWorker1.CancelAsync();
        }

        private void lblProg_Click(object sender, EventArgs e)
        {
        }

        //Loads the probelm and optimization variables.
        private void LoadProblemP()
        {
            //Set the global timer
            dtmStart = System.DateTime.Now;

            //Clear all the lists
            lstProblems.Clear();
            // Every result and snapshot list is cleared first so entries from an earlier run
            // cannot stay in the index-aligned lists.
            lstPics.Clear();
            lstGroups.Clear();
            lstResults.Clear();
            lstWasteGroups.Clear();
            lstWaste.Clear();
            lstWasteVol.Clear();
            lstResultsSz.Clear();
            lstProblemsHold.Clear();
            lstResultsSzHold.Clear();
            lstResultsGrpsHold.Clear();
            lstResultsHHold.Clear();
            lstWasteGroupsHold.Clear();
            lstResultsHoldW.Clear();
            lstWasteVolHold.Clear();
            lstResultsSzHold.Clear();

            // Maps the size options to the trial multiplier: small 1, medium 2, big 4. Medium is
            // checked in the designer and its group box is hidden, so it is 2 unless changed; 20
            // pieces in FindBestFFit then get 1500 × 2 = 3000 trials.
            if (rdoSmall.Checked)
            {
                intGrpOptQty = 1;
            }
            else if (rdoMed.Checked)
            {
                intGrpOptQty = 2;
            }
            else
            {
                intGrpOptQty = 4;
            }

            //Get the empty stock size
            ExcelReference xlsRef = new ExcelReference(7, 2);
            // Cell C8 (row 7, column 2, zero-based). A blank gives 0; any other value is cast to
            // double, so text there throws InvalidCastException.
            object cellRef = xlsRef.GetValue();

            if (cellRef is ExcelEmpty)
            {
                dblEmptyStockRef = 0;
            }
            else
            {
                dblEmptyStockRef = (double)cellRef;
            }

            //Get the stock data
            ExcelReference rngHdrs = new ExcelReference(9, 1);
            // B10 must read "Stock Size" and E10 "Number of Stock"; a blank cell's ToString also
            // fails the match, so either mismatch aborts the load.
            object cellRefHdr = rngHdrs.GetValue();

            if (cellRefHdr.ToString() != "Stock Size")
            {
                throw new Exception("Place cursor at the start of the data before clicking the Optimize button");
            }
            rngHdrs = new ExcelReference(9, 4);
            cellRefHdr = rngHdrs.GetValue();

            if (cellRefHdr.ToString() != "Number of Stock")
            {
                throw new Exception("Place cursor at the start of the data before clicking the Optimize button");
            }

            //Testing full table selection
            ExcelReference rng1 = new ExcelReference(11, 1000, 1, 2);

            //Value holders
            object[,] result = (object[,])rng1.GetValue();

            // The block spans zero-based rows 11 to 1000 of columns B:C, so rows is 990.
            int rows = result.GetLength(0);

            lstProblems.Clear();


            for (int i = 0; i < rows; i++)
            {
                object objValue = result[i, 0];
                object objQty = result[i, 1];

                // Rows with a blank length or quantity are skipped. The quantity is parsed from
                // its text, so 3 works but 2.5 throws FormatException, and 0 or a negative
                // quantity adds nothing.
                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty)) //NEW 2018 (Error Capture in bad import, corrected last 0 issue)
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        // Each copy gets the C8 allowance added; with C8 = 5 a row of 1200 × 3
                        // adds three entries of 1205.
                        lstProblems.Add(dblValue + dblEmptyStockRef);              //Stock Size
                    }
                }
            }

            // The cap counts expanded copies, not rows: two rows of quantity 12000 give 24000
            // entries and throw.
            if (lstProblems.Count > intGrpStock)
            {
                throw new System.Exception(String.Format("This version only optimizes up to {0} stock lengths, remove duplicates", intGrpStock));
            }

                //Testing full table selection
            ExcelReference rng2 = new ExcelReference(11, 1000, 4, 5);

            //Value holders
            object[,] result2 = (object[,])rng2.GetValue();

            // Same 990-row block in columns E:F for the bars, read with the same skip and parse
            // rules.
            rows = result2.GetLength(0);

            lstPics.Clear();

            for (int i = 0; i < rows; i++)
            {
                object objValue = result2[i, 0];
                object objQty = result2[i, 1];

                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty)) //NEW 2018 (Error Capture in bad import, corrected last 0 issue)
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        lstPics.Add(dblValue);    //Item Size
                    }
                }

            }
            
            //Sort the stock lengths
            lstPics.Sort();

        }

        //Loads the problem with material types and the optimization variables.
        private void LoadProblemR2()
        {
            //Set the global timer
            dtmStart = System.DateTime.Now;

            //Clear all the lists
            lstProblems.Clear();
            // Unlike LoadProblemP, this path also clears the labeled lists; lstProblems stays
            // empty afterwards because pieces go into lstProblemsRev.
            lstPics.Clear();
            lstGroups.Clear();
            lstResults.Clear();
            lstWasteGroups.Clear();
            lstWaste.Clear();
            lstWasteVol.Clear();
            lstResultsSz.Clear();
            lstProblemsRev.Clear();
            lstWasteTypeRev.Clear();
            lstProblemsHold.Clear();
            lstResultsSzHold.Clear();
            lstResultsGrpsHold.Clear();
            lstResultsHHold.Clear();
            lstWasteGroupsHold.Clear();
            lstResultsHoldW.Clear();
            lstWasteVolHold.Clear();
            lstResultsSzHold.Clear();
            lstProblemsHoldRev.Clear();
            lstWasteTypeHoldRev.Clear();

            // Same multiplier mapping as LoadProblemP.
            if (rdoSmall.Checked)
            {
                intGrpOptQty = 1;
            }
            else if (rdoMed.Checked)
            {
                intGrpOptQty = 2;
            }
            else
            {
                intGrpOptQty = 4;
            }

            //Get the empty stock size
            ExcelReference xlsRef = new ExcelReference(7, 2);
            // C8 allowance, read with the same blank and cast rules as LoadProblemP.
            object cellRef = xlsRef.GetValue();

            if (cellRef is ExcelEmpty)
            {
                dblEmptyStockRef = 0;
            }
            else
            {
                dblEmptyStockRef = (double)cellRef;
            }

            //Get the stock data
            ExcelReference rngHdrs = new ExcelReference(9, 1);
            // Same header checks on B10 and E10 as the unlabeled load.
            object cellRefHdr = rngHdrs.GetValue();

            if (cellRefHdr.ToString() != "Stock Size")
            {
                throw new Exception("Place cursor at the start of the data before clicking the Optimize button");
            }
            rngHdrs = new ExcelReference(9, 4);
            cellRefHdr = rngHdrs.GetValue();

            if (cellRefHdr.ToString() != "Number of Stock")
            {
                throw new Exception("Place cursor at the start of the data before clicking the Optimize button");
            }

            //Testing full table selection
            ExcelReference rng1 = new ExcelReference(11, 1000, 0, 2); //added mtl and connect.

            //Value holders
            object[,] result = (object[,])rng1.GetValue();

            // Columns A:C this time: A holds the label, B the length, C the quantity.
            int rows = result.GetLength(0);

            lstProblems.Clear();


            for (int i = 0; i < rows; i++)
            {
                object objMType = result[i, 0];
                object objValue = result[i, 1];
                object objQty = result[i, 2];

                // Only length and quantity decide whether a row is used; a blank label still
                // produces pieces.
                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty))  //NEW ERROR CAPTURE IN BAD IMPORT - CORRECT ULTIMO CERO ISSUE
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        // One labeled object per copy, so three copies of a row become three
                        // separate objects sharing length and label.
                        LabeledValue NewCut1D = new LabeledValue();  //Class implemented to store MaterialType.
                        NewCut1D.SetLength(dblValue + dblEmptyStockRef);
                        // A blank label cell becomes String.Empty, so unlabeled pieces group
                        // together in SaveToExcel2.
                        if (objMType is ExcelEmpty)
                        {
                            NewCut1D.SetLabel(String.Empty);
                        }
                        else
                        {
                            NewCut1D.SetLabel(objMType.ToString());
                        }

                        lstProblemsRev.Add(NewCut1D); //Length
                    }
                }
                
            }

            // The cap applies to the labeled list because that is the one this path fills.
            if (lstProblemsRev.Count > intGrpStock)
            {
                throw new System.Exception(String.Format("This version only optimizes up to {0} stock lengths, remove duplicates", intGrpStock));
            }

            //Testing full table selection
            ExcelReference rng2 = new ExcelReference(11, 1000, 4, 5);

            //Value holders
            object[,] result2 = (object[,])rng2.GetValue();

            // Bars are read from E:F exactly as in LoadProblemP, without labels.
            rows = result2.GetLength(0);

            lstPics.Clear();

            for (int i = 0; i < rows; i++)
            {
                object objValue = result2[i, 0]; 
                object objQty = result2[i, 1];

                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty)) //NEW 2018 (Error Capture in bad import, corrected last 0 issue)
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        lstPics.Add(dblValue);  //Item Size
                    }
                }
                
            }

            //Sort the stock lengths
            lstPics.Sort();
        }

        //Workhorse needed to optimize
        private List<double> Shuffle(List<double> pList)
        {
            // Fisher–Yates shuffle in place: the list passed in is rearranged and the same
            // instance is returned. Lists of 0 or 1 items are left as they are.
            int n = pList.Count;
            while (n > 1)
            {
                n--;
                // k ranges over 0..n inclusive, so an item may stay in place; for 3 items the
                // picks come from {0,1,2}, then {0,1}.
                int k = Rnd.Next(n + 1);
                double value = pList[k];
                pList[k] = pList[n];
                pList[n] = value;
            }
            return pList;
        }

        //Workhorse needed to optimize
        private List<LabeledValue> Shuffle(List<LabeledValue> pList)
        {
            // Same in-place shuffle for labeled pieces; only references are swapped.
            int n = pList.Count;
            while (n > 1)
            {
                n--;
                int k = Rnd.Next(n + 1);
                LabeledValue value = pList[k];
                pList[k] = pList[n];
                pList[n] = value;
            }
            return pList;
        }

        //Main optimization controller - random trials, keeps the solution with the least waste
        private bool FastFit()
        {
            // This runs on the worker thread, so the label is updated through Invoke, which waits
            // for the window thread.
            this.lblProg.Invoke(new Action(logoSort));
            // The ascending copy saved next is the fixed starting set each trial is rebuilt from.
            lstProblems.Sort();
            lstProblemsOrig = new List<double>(lstProblems);
            dblCut = 0;

            // More pieces get more trials: 60 pieces give 15, 600 give 30, and exactly 50 still
            // gives 10 because each test is strictly greater.
            int intPopulation = 10;
            if (lstProblemsOrig.Count > 50)
            {
                intPopulation = 15;
            }
            if (lstProblemsOrig.Count > 100)
            {
                intPopulation = 20;
            }
            if (lstProblemsOrig.Count > 500)
            {
                intPopulation = 30;
            }
            if (lstProblemsOrig.Count > 1000)
            {
                intPopulation = 40;
            }

            for (int j = 0; j < intPopulation; j++)
            {
                if (blnKill)
                {
                    return false;
                }

                //Update the progress bar
                int intPrg = (int)(((double)(j + 1) / intPopulation) * 100);
                // ReportProgress raises ProgressChanged on the window thread to move the bar,
                // while the Invoke updates the percent label.
                backgroundWorker1.ReportProgress(intPrg);
                this.lblPercent.Invoke(new Action(() => progDisplay(intPrg)));

                int intGrp = 1;

                //The second trial uses descending order, all others a random order
                lstProblems = new List<double>(lstProblemsOrig);
                if (j == 1)
                {
                    lstProblems.Reverse();
                }
                else
                {
                    lstProblems = Shuffle(lstProblems);
                }

                for (int i = 0; i < lstPics.Count; i++)
                {
                    if (blnKill)
                    {
                        return false;
                    }

                    // The mask has one entry per piece still in lstProblems, or is empty when no
                    // subset fits; an empty mask skips the inner loop and the bar goes to
                    // lstWasteVol whole.
                    int[] arrResults = FindBestFFit(lstProblems, lstPics[i]);
                    double dblWaste = 0;
                    bool blnWaste = false;

                    // Walking k downward keeps RemoveAt from shifting pieces not yet visited; for
                    // mask [1,0,1] index 2 is removed before index 0.
                    for (int k = arrResults.Length - 1; k >= 0; k--)
                    {
                        if (blnKill)
                        {
                            return false;
                        }

                        if (arrResults[k] == 1)
                        {
                            lstGroups.Add(intGrp);
                            lstResultsSz.Add(lstPics[i]);
                            lstResults.Add(lstProblems[k]);

                            // Sums the pieces placed on this bar, which becomes the leftover once
                            // subtracted from the bar length.
                            dblWaste += lstProblems[k];

                            lstProblems.RemoveAt(k);

                            blnWaste = true;
                        }
                    }
                    if (blnWaste)
                    {
                        lstWasteGroups.Add(intGrp);
                        lstWaste.Add(lstPics[i] - dblWaste);

                        // Groups advance only on bars that received pieces, so group numbers run
                        // 1..N with no gaps for unused bars.
                        intGrp = intGrp + 1;
                    }
                    else
                    {
                        lstWasteVol.Add(lstPics[i]);
                    }

                }
                
                //Ok let's record the solution then and save it if appropriate
                if (lstWaste.Count < lstResultsHoldW.Count || j == 0 || lstResults.Count > lstResultsHHold.Count)
                {
                    // Total leftover over used bars; whole unused bars in lstWasteVol do not
                    // count.
                    dblCut = dblCutMaterial();
                    if (dblCut < dblCutMax || j == 0)
                    {
                        // Copies are taken because the working lists are cleared and reused by the
                        // next trial.
                        lstProblemsHold = new List<double>(lstProblems);
                        lstResultsGrpsHold = new List<int>(lstGroups);
                        lstResultsHHold = new List<double>(lstResults);
                        lstWasteGroupsHold = new List<int>(lstWasteGroups);
                        lstResultsHoldW = new List<double>(lstWaste);
                        lstResultsSzHold = new List<double>(lstResultsSz);
                        lstWasteVolHold = new List<double>(lstWasteVol);
                        dblCutMax = dblCut;
                    }
                }
                
                // Working lists are emptied for the next trial; lstProblems is rebuilt from the
                // ascending copy at the top of the loop.
                lstGroups.Clear();
                lstResults.Clear();
                lstWasteGroups.Clear();
                lstWaste.Clear();
                lstResultsSz.Clear();
                lstWasteVol.Clear();

            }
            //restore the global variables
            lstGroups = new List<int>(lstResultsGrpsHold);
            lstResults = new List<double>(lstResultsHHold);
            lstWasteGroups = new List<int>(lstWasteGroupsHold);
            lstWaste = new List<double>(lstResultsHoldW);
            lstResultsSz = new List<double>(lstResultsSzHold);
            lstWasteVol = new List<double>(lstWasteVolHold);
            lstProblems = new List<double>(lstProblemsHold);

            return true;
        }

        //Main optimization controller - single pass, each stock filled in turn
        private bool FirstFit()
        {
            // A single pass in ascending piece order with the heavier FindBestFFitType search;
            // progress is counted per bar instead of per trial.
            int intGrp = 1;
            lstProblems.Sort();
            this.lblProg.Invoke(new Action(logoSort));

            for (int i = 0; i < lstPics.Count; i++)
            {
                if (blnKill)
                {
                    return false;
                }

                // The mask refers to lstProblems as it stands now, after removals made for earlier
                // bars.
                int[] arrResults = FindBestFFitType(lstProblems, lstPics[i]);

                //Update the progress bar
                int intPrg = (int)(((double)(i + 1) / lstPics.Count) * 100);
                backgroundWorker1.ReportProgress(intPrg);
                this.lblPercent.Invoke(new Action(() => progDisplay(intPrg)));

                double dblWaste = 0;
                bool blnWaste = false;

                // Downward walk for the same reason as in FastFit: removals must not shift
                // unvisited indexes.
                for (int k = arrResults.Length - 1; k >= 0; k--)
                {
                    if (blnKill)
                    {
                        return false;
                    }

                    if (arrResults[k] == 1)
                    {
                        lstGroups.Add(intGrp);
                        lstResultsSz.Add(lstPics[i]);
                        lstResults.Add(lstProblems[k]);

                        dblWaste += lstProblems[k];

                        lstProblems.RemoveAt(k);

                        blnWaste = true;
                    }
                }
                if (blnWaste)
                {
                    lstWasteGroups.Add(intGrp);
                    lstWaste.Add(lstPics[i] - dblWaste);

                    intGrp = intGrp + 1;
                }
                else
                {
                    lstWasteVol.Add(lstPics[i]);
                }
            }

            // Restores the status text through Invoke before returning true.
            this.lblProg.Invoke(new Action(logoOut));
            return true;
        }

        //Main optimization controller - random trials with material types
        private bool FastFit_Type()
        {
            // Label update through Invoke because this runs on the worker thread.
            this.lblProg.Invoke(new Action(logoSort));
            // Ascending by length. lstProblemsOrigRev then holds this sorted copy of the pieces for
            // each trial to restart from.
            lstProblemsRev = lstProblemsRev.OrderBy(x => x.GetLength()).ToList();
            lstProblemsOrigRev = new List<LabeledValue>(lstProblemsRev);
            dblCut = 0;

            // Same trial-count thresholds as FastFit, counted on labeled pieces.
            int intPopulation = 10;
            if (lstProblemsOrigRev.Count > 50)
            {
                intPopulation = 15;
            }
            if (lstProblemsOrigRev.Count > 100)
            {
                intPopulation = 20;
            }
            if (lstProblemsOrigRev.Count > 500)
            {
                intPopulation = 30;
            }
            if (lstProblemsOrigRev.Count > 1000)
            {
                intPopulation = 40;
            }

            for (int j = 0; j < intPopulation; j++)
            {
                if (blnKill)
                {
                    return false;
                }

                //Update the progress bar
                int intPrg = (int)(((double)(j + 1) / intPopulation) * 100);
                // Progress per trial, as in FastFit.
                backgroundWorker1.ReportProgress(intPrg);
                this.lblPercent.Invoke(new Action(() => progDisplay(intPrg)));

                //Reset group counter
                int intGrp = 1;

                //The second trial uses descending order, all others a random order
                lstProblemsRev = new List<LabeledValue>(lstProblemsOrigRev);
                if (j == 1)
                {
                    // OrderByDescending is a stable sort, so equal lengths keep their
                    // ascending-copy order and labels stay with their lengths.
                    lstProblemsRev = lstProblemsRev.OrderByDescending(x => x.GetLength()).ToList();
                }
                else
                {
                    lstProblemsRev = Shuffle(lstProblemsRev);
                }

                for (int i = 0; i < lstPics.Count; i++)
                {
                    if (blnKill)
                    {
                        return false;
                    }

                    // The labeled overload compares lengths only; labels play no part in which
                    // pieces share a bar.
                    int[] arrResults = FindBestFFit(lstProblemsRev, lstPics[i]);
                    double dblWaste = 0;
                    bool blnWaste = false;
                    for (int k = arrResults.Length - 1; k >= 0; k--)
                    {
                        if (blnKill)
                        {
                            return false;
                        }

                        if (arrResults[k] == 1)
                        {
                            lstGroups.Add(intGrp);
                            lstResultsSz.Add(lstPics[i]);
                            lstResults.Add(lstProblemsRev[k].GetLength());

                            dblWaste += lstProblemsRev[k].GetLength();

                            // The label is added in the same step as the length so lstWasteTypeRev
                            // stays index-aligned with lstResults.
                            lstWasteTypeRev.Add(lstProblemsRev[k].GetLabel()); //MaterialType

                            lstProblemsRev.RemoveAt(k);
                            blnWaste = true;
                        }
                    }
                    if (blnWaste)
                    {
                        lstWasteGroups.Add(intGrp);
                        lstWaste.Add(lstPics[i] - dblWaste);

                        intGrp = intGrp + 1;
                    }
                    else
                    {
                        lstWasteVol.Add(lstPics[i]);
                    }
                }

                //Ok let's record the solution then and save it if appropriate
                if (lstWaste.Count < lstResultsHoldW.Count || j == 0 || lstResults.Count > lstResultsHHold.Count)
                {
                    // Same keep rule as FastFit; the label list is snapshotted with the rest.
                    dblCut = dblCutMaterial();
                    if (dblCut < dblCutMax || j == 0)
                    {
                        lstProblemsHoldRev = new List<LabeledValue>(lstProblemsRev);
                        lstResultsGrpsHold = new List<int>(lstGroups);
                        lstResultsHHold = new List<double>(lstResults);
                        lstWasteGroupsHold = new List<int>(lstWasteGroups);
                        lstResultsHoldW = new List<double>(lstWaste);
                        lstResultsSzHold = new List<double>(lstResultsSz);
                        lstWasteVolHold = new List<double>(lstWasteVol);
                        lstWasteTypeHoldRev = new List<string>(lstWasteTypeRev);
                        dblCutMax = dblCut;
                    }
                }

                lstGroups.Clear();
                lstResults.Clear();
                lstWasteGroups.Clear();
                lstWaste.Clear();
                lstResultsSz.Clear();
                lstWasteVol.Clear();
                // Labels are cleared along with the other working lists so the next trial starts
                // aligned at zero.
                lstWasteTypeRev.Clear();
            }

            //restore the global variables
            lstGroups = new List<int>(lstResultsGrpsHold);
            lstResults = new List<double>(lstResultsHHold);
            lstWasteGroups = new List<int>(lstWasteGroupsHold);
            lstWaste = new List<double>(lstResultsHoldW);
            lstResultsSz = new List<double>(lstResultsSzHold);
            lstWasteVol = new List<double>(lstWasteVolHold);
            // Unplaced labeled pieces of the best trial become the leftovers written by
            // SaveToExcel2.
            lstProblemsRev = new List<LabeledValue>(lstProblemsHoldRev);
            lstWasteTypeRev = new List<string>(lstWasteTypeHoldRev);

            return true;
        }

        //Main optimization controller - single pass with material types
        private bool FirstFit_Type()
        {
            // Pieces are sorted ascending by length once; every bar then searches the remaining
            // pieces in that order.
            int intGrp = 1;
            lstProblemsRev = lstProblemsRev.OrderBy(x => x.GetLength()).ToList();
            this.lblProg.Invoke(new Action(logoSort));

            for (int i = 0; i < lstPics.Count; i++)
            {
                if (blnKill)
                {
                    return false;
                }

                // Heavier random search over labeled pieces; the mask indexes lstProblemsRev as it
                // stands after earlier removals.
                int[] arrResults = FindBestFFitType(lstProblemsRev, lstPics[i]);

                //Update the progress bar
                int intPrg = (int)(((double)(i + 1) / lstPics.Count) * 100);
                backgroundWorker1.ReportProgress(intPrg);
                this.lblPercent.Invoke(new Action(() => progDisplay(intPrg)));

                double dblWaste = 0;
                bool blnWaste = false;
                for (int k = arrResults.Length - 1; k >= 0; k--)
                {
                    if (blnKill)
                    {
                        return false;
                    }

                    if (arrResults[k] == 1)
                    {
                        lstGroups.Add(intGrp);
                        lstResultsSz.Add(lstPics[i]);
                        lstResults.Add(lstProblemsRev[k].GetLength());
                        // Label recorded alongside the length to keep the two lists aligned.
                        lstWasteTypeRev.Add(lstProblemsRev[k].GetLabel()); //MaterialType

                        dblWaste += lstProblemsRev[k].GetLength();

                        lstProblemsRev.RemoveAt(k);
                        blnWaste = true;
                    }
                }
                if (blnWaste)
                {
                    lstWasteGroups.Add(intGrp);
                    lstWaste.Add(lstPics[i] - dblWaste);

                    intGrp = intGrp + 1;
                }
                else
                {
                    lstWasteVol.Add(lstPics[i]);
                }
            }

            this.lblProg.Invoke(new Action(logoOut));
            return true;
        }

        //Total waste of the current solution
        private double dblCutMaterial()
        {
            // Sums lstWaste only; [500, 0, 120] gives 620. Whole unused bars are not included.
            double dblTotal = 0;
            for (int i = 0; i < lstWaste.Count; i++)
            {
                dblTotal += lstWaste[i];
            }
            return dblTotal;
        }

        //Write results to a worksheet.
        private void SaveToExcel()
        {
            //Define constants
            string strWS = AppInfo.ResultsSheetName;     //Name of the default worksheet
            // Row limit shared by the clears and the size checks below.
            int intMaxRows = intGrpStock;

            //Write the cut pieces at 0/0
            Write1Dim(1, intMaxRows, 0, 2, strWS);

            object[,] arrFmt;
            int intRows;

            // Cut pieces go to A:C starting at row 2 as group, bar length, piece length; row 1 is
            // left alone.
            if (lstResults.Count > 0)
            {
                arrFmt = new object[lstResults.Count, 3];

                for (intRows = 0; intRows < lstResults.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstGroups[intRows];
                    arrFmt[intRows, 1] = lstResultsSz[intRows];
                    // The C8 allowance is subtracted so the sheet shows the length entered; 1205
                    // with C8 = 5 is written as 1200.
                    arrFmt[intRows, 2] = lstResults[intRows] - dblEmptyStockRef;
                }

                // The size check comes after the array is built but before anything is written to
                // this block.
                if (lstResults.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResults = new ExcelReference(1, lstResults.Count, 0, 2, strWS);
                xlsResults.SetValue(arrFmt);
            }

            //Write the pieces left over at 4/0
            Write1Dim(1, intMaxRows, 4, 5, strWS);
            // Unplaced pieces go to E:F as length and count.
            if (lstProblems.Count > 0)
            {
                // Sorting puts equal lengths side by side, which the run counting below needs:
                // [1200, 1200, 1500] becomes {1200: 2, 1500: 1}.
                lstProblems.Sort();
                Dictionary<double, int> dctPicks = new Dictionary<double, int>();

                double lenLast = 0;
                for (int i = 0; i < lstProblems.Count; i++)
                {
                    if (lstProblems[i] != lenLast)
                    {
                        // Dictionary keys have the allowance removed, while lenLast compares raw
                        // values; both change together, so runs still line up.
                        dctPicks.Add(lstProblems[i] - dblEmptyStockRef, 1);
                    }
                    else
                    {
                        dctPicks[lstProblems[i] - dblEmptyStockRef] += 1;
                    }
                    lenLast = lstProblems[i];
                }

                arrFmt = new object[dctPicks.Count, 2];
                intRows = 0;
                foreach (var itmN in dctPicks)
                {
                    arrFmt[intRows, 0] = itmN.Key;
                    arrFmt[intRows, 1] = itmN.Value;
                    intRows += 1;
                }

                if (dctPicks.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }
                ExcelReference xlsResultsHHold = new ExcelReference(1, dctPicks.Count, 4, 5, strWS);
                xlsResultsHHold.SetValue(arrFmt);
            }

            //Write the waste per group at 7/0
            Write1Dim(1, intMaxRows, 7, 8, strWS);
            if (lstWaste.Count > 0)
            {
                arrFmt = new object[lstWaste.Count, 2];

                for (intRows = 0; intRows < lstWaste.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstWasteGroups[intRows];
                    arrFmt[intRows, 1] = lstWaste[intRows];
                }

                if (lstWaste.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsGrpsHold = new ExcelReference(1, lstWaste.Count, 7, 8, strWS);
                xlsResultsGrpsHold.SetValue(arrFmt);
            }

            //Write the unused stock at 10/0
            Write1Dim(1, intMaxRows, 10, 11, strWS);
            // Bars that got nothing go to K:L as length and count. lstWasteVol follows the
            // ascending bar order, so equal lengths are adjacent.
            if (lstWasteVol.Count > 0)
            {
                Dictionary<double, int> dctLeftovers = new Dictionary<double, int>();

                double lenLast = 0;
                double leftover;
                for (int i = 0; i < lstWasteVol.Count; i++)
                {
                    leftover = lstWasteVol[i];

                    if (leftover != lenLast)
                    {
                        dctLeftovers.Add(leftover, 1);
                    }
                    else
                    {
                        dctLeftovers[leftover] += 1;
                    }
                    lenLast = lstWasteVol[i];
                }

                // The array has one row per unused bar, but only the first dctLeftovers.Count rows
                // are filled and written.
                arrFmt = new object[lstWasteVol.Count, 2];
                intRows = 0;
                foreach (var item in dctLeftovers)
                {
                    arrFmt[intRows, 0] = item.Key;
                    arrFmt[intRows, 1] = item.Value;
                    intRows += 1;
                }

                if (dctLeftovers.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsHoldW = new ExcelReference(1, dctLeftovers.Count, 10, 11, strWS);
                xlsResultsHoldW.SetValue(arrFmt);
            }
        }
        //
        //Write results with material types to a worksheet.
        private void SaveToExcel2()
        {
            //Define constants
            string strWS = AppInfo.ResultsSheetName;     //Name of the default worksheet
            // Same row limit as SaveToExcel.
            int intMaxRows = intGrpStock;

            //Write the cut pieces at "A2"
            Write1Dim(1, intMaxRows, 0, 3, strWS);

            //Define var types
            object[,] arrFmt;
            int intRows;

            // Labeled cut pieces go to A:D as label, group, bar length and piece length.
            if (lstResults.Count > 0)
            {
                arrFmt = new object[lstResults.Count, 4];

                for (intRows = 0; intRows < lstResults.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstWasteTypeRev[intRows];
                    arrFmt[intRows, 1] = lstGroups[intRows];
                    arrFmt[intRows, 2] = lstResultsSz[intRows];
                    arrFmt[intRows, 3] = lstResults[intRows] - dblEmptyStockRef;
                }

                if (lstResults.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResults = new ExcelReference(1, lstResults.Count, 0, 3, strWS); 
                xlsResults.SetValue(arrFmt);
            }

            //Write the pieces left over at "F2"
            Write1Dim(1, intMaxRows, 5, 7, strWS);      
            if (lstProblemsRev.Count > 0)
            {
                // The second OrderBy is stable, so the result is sorted by length and, within
                // equal lengths, by label; equal keys end up adjacent.
                lstProblemsRev = lstProblemsRev.OrderBy(x => x.GetLabel()).ToList();
                lstProblemsRev = lstProblemsRev.OrderBy(x => x.GetLength()).ToList();

                Dictionary<string, int> dctPicks = new Dictionary<string, int>();
                List<string> mtlType = new List<string>();

                // Starts with a sentinel so the first piece is always added as a new key.
                string strLast = "NOTHING";

                for (int i = 0; i < lstProblemsRev.Count; i++)
                {
                    double len = lstProblemsRev[i].GetLength() - dblEmptyStockRef;
                    // The key joins length and label; 1200 with label X and 1200 with label Y
                    // count separately.
                    string strKey = len.ToString() + ";" + lstProblemsRev[i].GetLabel();

                    //Only add new values
                    if (strKey != strLast)
                    {
                        dctPicks.Add(strKey, 1);
                        // mtlType grows only when a key is added, so its index matches each key's
                        // order of addition and gives the label column for each written row.
                        mtlType.Add(lstProblemsRev[i].GetLabel());
                    }
                    else
                    {
                        dctPicks[strKey] += 1;
                    }
                    strLast = (lstProblemsRev[i].GetLength() - dblEmptyStockRef).ToString() + ";" + lstProblemsRev[i].GetLabel();
                }

                //Write to spreadsheet
                arrFmt = new object[dctPicks.Count, 3];
                intRows = 0;
                foreach (var itmN in dctPicks)
                {
                    string[] strSplit = itmN.Key.Split(';');
                    arrFmt[intRows, 0] = mtlType[intRows];
                    // Only the part before the first ';' is parsed, so labels containing ';' do
                    // not change the length written.
                    arrFmt[intRows, 1] = double.Parse(strSplit[0]);
                    arrFmt[intRows, 2] = itmN.Value;
                    intRows += 1;
                }

                if (dctPicks.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }
                ExcelReference xlsResultsHHold = new ExcelReference(1, dctPicks.Count, 5, 7, strWS);
                xlsResultsHHold.SetValue(arrFmt);
            }

            //Write the waste per group at "J2"
            Write1Dim(1, intMaxRows, 9, 10, strWS);
            // Waste per used bar goes to J:K.
            if (lstWaste.Count > 0)
            {
                arrFmt = new object[lstWaste.Count, 2];

                for (intRows = 0; intRows < lstWaste.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstWasteGroups[intRows];
                    arrFmt[intRows, 1] = lstWaste[intRows];
                }

                if (lstWaste.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsGrpsHold = new ExcelReference(1, lstWaste.Count, 9, 10, strWS);
                xlsResultsGrpsHold.SetValue(arrFmt);
            }

            //Write the unused stock at "M2"
            Write1Dim(1, intMaxRows, 12, 13, strWS);
            // Unused bars go to M:N, counted the same way as in SaveToExcel.
            if (lstWasteVol.Count > 0)
            {
                Dictionary<double, int> dctLeftovers = new Dictionary<double, int>();

                double lenLast = 0;
                double leftover;
                for (int i = 0; i < lstWasteVol.Count; i++)
                {
                    leftover = lstWasteVol[i];

                    if (leftover != lenLast)
                    {
                        dctLeftovers.Add(leftover, 1);
                    }
                    else
                    {
                        dctLeftovers[leftover] += 1;
                    }
                    lenLast = lstWasteVol[i];
                }

                arrFmt = new object[lstWasteVol.Count, 2];
                intRows = 0;
                foreach (var item in dctLeftovers)
                {
                    arrFmt[intRows, 0] = item.Key;
                    arrFmt[intRows, 1] = item.Value;
                    intRows += 1;
                }

                if (dctLeftovers.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsHoldW = new ExcelReference(1, dctLeftovers.Count, 12, 13, strWS);
                xlsResultsHoldW.SetValue(arrFmt);
            }

            // Looks up the results sheet by name and then activates it so the written output is
            // shown.
            XlCall.Excel(XlCall.xlSheetId, strWS);
            XlCall.Excel(XlCall.xlcWorkbookActivate, strWS);
        }

        //Runs the whole optimization in the window's thread and writes the results.
        private bool FastVsWaste()
        {
            // Everything here runs on the window thread, so each status change is followed by
            // Refresh and DoEvents to get it painted.
            lblProg.Text = StringDecoder.bt(575182087);
            this.Refresh();
            Application.DoEvents();

            // Pieces are read from the named sheet in AppInfo.PiecesSheetName without the C8 offset.
            // Bars come from the active sheet.
            ExcelReference rng1 = new ExcelReference(11, 1000, 1, 2, AppInfo.PiecesSheetName);
            // Pieces come from B:C of the sheet named in AppInfo.PiecesSheetName, rows 11 to 1000
            // zero-based, with no C8 allowance added, so the lengths written later need no
            // subtraction.
            object[,] result = (object[,])rng1.GetValue();

            int rows = result.GetLength(0);

            lstProblems.Clear();

            for (int i = 0; i < rows; i++)
            {
                object objValue = result[i, 0];
                object objQty = result[i, 1];

                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty))
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        lstProblems.Add(dblValue);
                    }
                }
            }

            lblProg.Text = StringDecoder.bt(575182530);
            this.Refresh();
            Application.DoEvents();
            lblProg.Refresh();

            // Bars come from E:F of the active sheet.
            ExcelReference rng2 = new ExcelReference(11, 1000, 4, 5);
            object[,] result2 = (object[,])rng2.GetValue();

            rows = result2.GetLength(0);

            lstPics.Clear();

            for (int i = 0; i < rows; i++)
            {
                object objValue = result2[i, 0];
                object objQty = result2[i, 1];

                if (!(objValue is ExcelEmpty) && !(objQty is ExcelEmpty))
                {
                    double dblValue = (double)objValue;
                    int intQty = int.Parse(objQty.ToString());
                    for (int j = 0; j < intQty; j++)
                    {
                        lstPics.Add(dblValue);
                    }
                }
            }

            lblProg.Text = StringDecoder.bt(575182465);
            this.Refresh();
            Application.DoEvents();

            // Both lists are sorted ascending; later removals keep lstProblems sorted, which the
            // leftover counting below relies on.
            lstProblems.Sort();
            lstPics.Sort();

            int intGrp = 1;
            lblProg.Text = "Testing options.";
            this.Refresh();
            Application.DoEvents();
            lblProg.Refresh();

            for (int i = 0; i < lstPics.Count; i++)
            {
                if (blnKill)
                {
                    return false;
                }

                // Uses the lighter search with whatever intGrpOptQty holds, 1 unless an earlier
                // load changed it.
                int[] arrResults = FindBestFFit(lstProblems, lstPics[i]);

                //Update the progress bar and draw the percentage on it
                prgObj.PerformStep();
                prgObj.Refresh();
                // Bar value 30 of maximum 100 gives 30%.
                int intPerc = (int)((double)prgObj.Value / prgObj.Maximum * 100);
                using (Graphics grfPrg = prgObj.CreateGraphics())
                using (Font fntPrg = new Font(StringDecoder.bt(575182414), 8.25F, FontStyle.Regular))
                {
                    // The percent is drawn straight onto the bar's surface, so it lasts only until
                    // the bar is next repainted.
                    grfPrg.DrawString(intPerc.ToString() + StringDecoder.bt(575181700), fntPrg, Brushes.Black, new PointF(prgObj.Width / 2 - 10, prgObj.Height / 2 - 7));
                }
                this.Invalidate();

                double dblWaste = 0;
                bool blnWaste = false;
                // Unlike the controllers, this loop records no bar length per piece and only
                // checks blnKill between bars.
                for (int k = arrResults.Length - 1; k >= 0; k--)
                {
                    if (arrResults[k] == 1)
                    {
                        lstGroups.Add(intGrp);
                        lstResults.Add(lstProblems[k]);
                        dblWaste += lstProblems[k];
                        lstProblems.RemoveAt(k);
                        blnWaste = true;
                    }
                }
                if (blnWaste)
                {
                    lstWasteGroups.Add(intGrp);
                    lstWaste.Add(lstPics[i] - dblWaste);
                    intGrp = intGrp + 1;
                }
                else
                {
                    lstWasteVol.Add(lstPics[i]);
                }
            }

            // Output sheet name is decoded at run time, with its own limit of 10000 rows.
            string strWS = StringDecoder.bt(575182458);
            int intMaxRows = 10000;

            lblProg.Text = StringDecoder.bt(575182438);
            this.Refresh();
            this.Invalidate();
            lblProg.Refresh();

            //Write the cut pieces at 0/0
            Write1Dim(1, intMaxRows, 0, 1, strWS);

            object[,] arrFmt;
            int intRows;

            // Cut pieces go to A:B as group and piece length.
            if (lstResults.Count > 0)
            {
                arrFmt = new object[lstResults.Count, 2];

                for (intRows = 0; intRows < lstResults.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstGroups[intRows];
                    arrFmt[intRows, 1] = lstResults[intRows];
                }

                if (lstResults.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResults = new ExcelReference(1, lstResults.Count, 0, 1, strWS);
                xlsResults.SetValue(arrFmt);
            }

            lblProg.Text = StringDecoder.bt(575182393);
            this.Refresh();
            this.Invalidate();
            lblProg.Refresh();

            //Write the pieces left over at 3/0
            Write1Dim(1, intMaxRows, 3, 4, strWS);
            // Unplaced pieces go to D:E as length and count, using the adjacency that the earlier
            // sort provides.
            if (lstProblems.Count > 0)
            {
                Dictionary<double, int> dctPicks = new Dictionary<double, int>();

                double lenLast = 0;
                for (int i = 0; i < lstProblems.Count; i++)
                {
                    if (lstProblems[i] != lenLast)
                    {
                        dctPicks.Add(lstProblems[i], 1);
                    }
                    else
                    {
                        dctPicks[lstProblems[i]] += 1;
                    }
                    lenLast = lstProblems[i];
                }

                arrFmt = new object[dctPicks.Count, 2];
                intRows = 0;
                foreach (var itmN in dctPicks)
                {
                    arrFmt[intRows, 0] = itmN.Key;
                    arrFmt[intRows, 1] = itmN.Value;
                    intRows += 1;
                }

                if (dctPicks.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }
                ExcelReference xlsResultsHHold = new ExcelReference(1, dctPicks.Count, 3, 4, strWS);
                xlsResultsHHold.SetValue(arrFmt);
            }

            lblProg.Text = StringDecoder.bt(575182816);
            this.Refresh();
            this.Invalidate();
            lblProg.Refresh();

            //Write the waste per group at 6/0
            Write1Dim(1, intMaxRows, 6, 7, strWS);
            // Waste per used bar goes to G:H.
            if (lstWaste.Count > 0)
            {
                arrFmt = new object[lstWaste.Count, 2];

                for (intRows = 0; intRows < lstWaste.Count; intRows++)
                {
                    arrFmt[intRows, 0] = lstWasteGroups[intRows];
                    arrFmt[intRows, 1] = lstWaste[intRows];
                }

                if (lstWaste.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsGrpsHold = new ExcelReference(1, lstWaste.Count, 6, 7, strWS);
                xlsResultsGrpsHold.SetValue(arrFmt);
            }

            lblProg.Text = StringDecoder.bt(575182743);
            this.Refresh();
            this.Invalidate();
            lblProg.Refresh();

            //Write the unused stock at 9/0
            Write1Dim(1, intMaxRows, 9, 10, strWS);
            // Unused bars go to J:K as length and count.
            if (lstWasteVol.Count > 0)
            {
                Dictionary<double, int> dctLeftovers = new Dictionary<double, int>();

                double lenLast = 0;
                double leftover;
                for (int i = 0; i < lstWasteVol.Count; i++)
                {
                    leftover = lstWasteVol[i];

                    if (leftover != lenLast)
                    {
                        dctLeftovers.Add(leftover, 1);
                    }
                    else
                    {
                        dctLeftovers[leftover] += 1;
                    }
                    lenLast = lstWasteVol[i];
                }

                arrFmt = new object[lstWasteVol.Count, 2];
                intRows = 0;
                foreach (var item in dctLeftovers)
                {
                    arrFmt[intRows, 0] = item.Key;
                    arrFmt[intRows, 1] = item.Value;
                    intRows += 1;
                }

                if (dctLeftovers.Count >= intMaxRows)
                {
                    throw new System.Exception("Original data has exceeded the maximum number of rows that this version is designed for");
                }

                ExcelReference xlsResultsHoldW = new ExcelReference(1, dctLeftovers.Count, 9, 10, strWS);
                xlsResultsHoldW.SetValue(arrFmt);
            }

            lblProg.Text = StringDecoder.bt(575182776);
            this.Refresh();
            this.Invalidate();
            return true;
        }

        //Clears a block of the sheet
        //intFirstRow/intLastRow: rows; intFirstCol/intLastCol: columns; strSheet: worksheet name
        private void Write1Dim(int intFirstRow, int intLastRow, int intFirstCol, int intLastCol, String strSheet)
        {
            // The caller passes zero-based bounds, so (1, 20000, 0, 2) covers A2 down through
            // 20000 rows of A:C.
            ExcelReference xlsRange = new ExcelReference(intFirstRow, intLastRow, intFirstCol, intLastCol, strSheet);

            // Get the width and height of the reference
            int rows = xlsRange.RowLast - xlsRange.RowFirst + 2;
            int cols = xlsRange.ColumnLast - xlsRange.ColumnFirst + 1;

            // Create the value to send
            object[,] result = new object[rows, cols];

            //// Write it out to the speadsheet
            xlsRange.SetValue(result);
        }

        //Pick the pieces that best fill the target length
        private int[] FindBestFFit(List<double> pList, double targetNumber )
        {
            // Randomized subset search: each trial builds a 0/1 mask over pList in its current
            // order, and the mask with the largest sum not above targetNumber is returned. Pieces
            // [2,3,4] with target 6: trial 0 takes 2 and 3 and stops at 4 (sum 5), trial 1 takes 3
            // (sum 3), trial 2 takes 2 and 4 (sum 6), which matches the target and ends the search
            // with [1,0,1].
            int itemCount = pList.Count;

            double workingNumber = 0.0;
            double workingSum = 0.0;
            double maxSum = 0.0;

            //Adjust below to match users machine capacity
            int intIterations;

            // Trial count by piece count, scaled by intGrpOptQty: 40 pieces with medium give 2000
            // × 2 = 4000, while exactly 15 pieces fall through to 1500.
            if (itemCount < 15)
            {
                intIterations = 1000 * intGrpOptQty;
            }
            else if (itemCount > 100)
            {
                intIterations = 4000 * intGrpOptQty;
            }
            else if (itemCount > 50)
            {
                intIterations = 3000 * intGrpOptQty;
            }
            else if (itemCount > 30)
            {
                intIterations = 2000 * intGrpOptQty;
            }
            else
            {
                intIterations = 1500 * intGrpOptQty;
            }

            // Stays empty when no trial reaches a positive sum, e.g. an empty list or every piece
            // longer than the target; callers then treat the bar as unused.
            int[] bestResultList = new int[0];
            for (int i = 0; i < intIterations; i++) 
            {
                workingSum = 0.0;

                int[] workingResultList = new int[itemCount];
                for (int j = 0; j < workingResultList.Length; j++)
                {
                    int itemBin;
                    // Trial 0 takes pieces in order until one overflows, trial 1 tries the odd
                    // indexes, trial 2 the even indexes, and all later trials flip a coin per
                    // piece.
                    if (i == 0)
                    {
                        itemBin = 1;
                    }
                    else if (i == 1)
                    {
                        itemBin = j % 2;
                    }
                    else if (i == 2)
                    {
                        itemBin = (j + 1) % 2;
                    }
                    else
                    {
                        itemBin = next(0, 2);
                    }
                    workingResultList[j] = itemBin;

                    if (workingResultList[j] == 1)
                    {
                        workingNumber = workingSum + pList[j];
                        // The first piece that would overflow is dropped and the trial stops;
                        // later entries keep the array's default 0, so the mask never skips an
                        // overflow to take smaller pieces after it.
                        if (workingNumber > targetNumber)
                        {
                            workingResultList[j] = 0;
                            break;
                        }
                        workingSum = workingNumber;
                    }

                }
                // Strictly greater, so among equal sums the earliest trial wins.
                if (workingSum > maxSum && workingSum <= targetNumber)

                {
                    bestResultList = workingResultList;
                    maxSum = workingSum;
                }

                // Stops early only on an exact double match; sums like 0.1 + 0.2 need not equal
                // 0.3 exactly, in which case every trial runs.
                if (workingSum == targetNumber)
                {
                    break;
                }
            }
            return bestResultList;
        }

        //Pick the pieces with material type that best fill the target length
        private int[] FindBestFFit(List<LabeledValue> pList, double targetNumber) 
        {
            // Same search as the double overload, but it compares each item's length. The
            // mask indexes pList in its current order.
            int itemCount = pList.Count;

            // Returns an empty mask under the same conditions as the double overload.
            double workingNumber = 0.0;
            double workingSum = 0.0;
            double maxSum = 0.0;

            //Adjust below to match users machine capacity
            int intIterations;

            // Same thresholds and multiplier as the double overload.
            if (itemCount < 15)
            {
                intIterations = 1000 * intGrpOptQty;
            }
            else if (itemCount > 100)
            {
                intIterations = 4000 * intGrpOptQty;
            }
            else if (itemCount > 50)
            {
                intIterations = 3000 * intGrpOptQty;
            }
            else if (itemCount > 30)
            {
                intIterations = 2000 * intGrpOptQty;
            }
            else
            {
                intIterations = 1500 * intGrpOptQty;
            }

            int[] bestResultList = new int[0];
            for (int i = 0; i < intIterations; i++)
            {
                workingSum = 0.0;

                int[] workingResultList = new int[itemCount];
                for (int j = 0; j < workingResultList.Length; j++)
                {
                    int itemBin;
                    // Same fixed first three trials, then coin flips.
                    if (i == 0)
                    {
                        itemBin = 1;
                    }
                    else if (i == 1)
                    {
                        itemBin = j % 2;
                    }
                    else if (i == 2)
                    {
                        itemBin = (j + 1) % 2;
                    }
                    else
                    {
                        itemBin = next(0, 2);
                    }
                    workingResultList[j] = itemBin;

                    if (workingResultList[j] == 1)
                    {
                        workingNumber = workingSum + pList[j].GetLength(); 
                        // Overflow drops the piece and ends the trial, as in the double overload.
                        if (workingNumber > targetNumber)
                        {
                            workingResultList[j] = 0;
                            break;
                        }
                        workingSum = workingNumber;
                    }

                }
                // Ties keep the earliest mask.
                if (workingSum > maxSum && workingSum <= targetNumber)

                {
                    bestResultList = workingResultList;
                    maxSum = workingSum;
                }

                if (workingSum == targetNumber)
                {
                    break;
                }
            }
            return bestResultList;
        }

        //Pick the pieces that best fill the target length (more random trials)
        private int[] FindBestFFitType(List<double> pList, double targetNumber)
        {
            // Heavier variant used by FirstFit: only trial 0 is fixed and every other trial is
            // random, with ten times or more the trials of FindBestFFit.
            int itemCount = pList.Count;

            double workingNumber = 0.0;
            double workingSum = 0.0;
            double maxSum = 0.0;

            int intIterations;
            // 40 pieces with big give 30000 × 4 = 120000 trials; 15 to 30 pieces give 20000 × the
            // multiplier.
            if (itemCount < 15)
            {
                intIterations = 10000 * intGrpOptQty;
            }
            else if (itemCount > 30)
            {
                intIterations = 30000 * intGrpOptQty;
            }
            else
            {
                intIterations = 20000 * intGrpOptQty;
            }

            int[] bestResultList = new int[0];
            for (int i = 0; i < intIterations; i++) 
            {
                workingSum = 0.0;

                int[] workingResultList = new int[itemCount];
                for (int j = 0; j < workingResultList.Length; j++)
                {
                    int itemBin;
                    if (i == 0)
                    {
                        // Trial 0 is the in-order greedy fill; there are no alternating odd/even
                        // trials here.
                        itemBin = 1;
                    }
                    else
                    {
                        itemBin = next(0, 2);
                    }
                    workingResultList[j] = itemBin;

                    if (workingResultList[j] == 1)
                    {
                        workingNumber = workingSum + pList[j];
                        // Overflow drops the piece and ends the trial.
                        if (workingNumber > targetNumber)
                        {
                            workingResultList[j] = 0;
                            break;
                        }
                        workingSum = workingNumber;
                    }
                }

                // Largest sum not above the target wins; ties keep the earliest mask.
                if (workingSum > maxSum && workingSum <= targetNumber)

                {
                    bestResultList = workingResultList;
                    maxSum = workingSum;
                }

                if (workingSum == targetNumber)
                {
                    break;
                }
            }
            return bestResultList;
        }

        //Pick the pieces with material type that best fill the target length (more random trials)
        private int[] FindBestFFitType(List<LabeledValue> pList, double targetNumber)
        {
            // Labeled form of the heavier search used by FirstFit_Type; only lengths are summed.
            int itemCount = pList.Count;

            double workingNumber = 0.0;
            double workingSum = 0.0;
            double maxSum = 0.0;

            int intIterations;
            // Same thresholds and multiplier as the double overload.
            if (itemCount < 15)
            {
                intIterations = 10000 * intGrpOptQty;
            }
            else if (itemCount > 30)
            {
                intIterations = 30000 * intGrpOptQty;
            }
            else
            {
                intIterations = 20000 * intGrpOptQty;
            }

            int[] bestResultList = new int[0];
            for (int i = 0; i < intIterations; i++)
            {
                workingSum = 0.0;

                int[] workingResultList = new int[itemCount];
                for (int j = 0; j < workingResultList.Length; j++)
                {
                    int itemBin;
                    if (i == 0)
                    {
                        itemBin = 1;
                    }
                    else
                    {
                        itemBin = next(0, 2);
                    }
                    workingResultList[j] = itemBin;

                    if (workingResultList[j] == 1)
                    {
                        // Sums the lengths of labeled pieces.
                        workingNumber = workingSum + pList[j].GetLength();
                        if (workingNumber > targetNumber)
                        {
                            workingResultList[j] = 0;
                            break;
                        }
                        workingSum = workingNumber;
                    }
                }

                // Ties keep the earliest mask.
                if (workingSum > maxSum && workingSum <= targetNumber)

                {
                    bestResultList = workingResultList;
                    maxSum = workingSum;
                }

                if (workingSum == targetNumber)
                {
                    break;
                }
            }
            return bestResultList;
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so next(0, 2) returns only 0 or 1.
        /// </summary>
        private int next(int intMin, int intMax)
        {
            return ranNumber.Next(intMin, intMax);
        }

        /// <summary>
        /// Run the selected optimization in the background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. The reverse option picks the multi-trial controllers,
            // while the default option (rdoOri is checked in the designer) picks the single-pass
            // ones; a false return means blnKill stopped the run.
            try

            {
                if (rdoReverse.Checked)
                {
                    if (blnMatTypes)
                    {
                        e.Cancel = !FastFit_Type();
                    }
                    else
                    {
                        e.Cancel = !FastFit();
                    }

                }
                else if (blnMatTypes)
                {
                    e.Cancel = !FirstFit_Type();
                }
                else
                {
                    e.Cancel = !FirstFit();
                }
            }
            catch (Exception ex)
            {
                // Shown from the worker thread. The worker then finishes as cancelled, so
                // RunWorkerCompleted writes none of the half-built results.
                MessageBox.Show(ex.Message, AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Update the progress bar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //Update the progress bar
            prgObj.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Write the results and exit the window when the run is completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the window thread after DoWork ends; cancelled or failed runs write nothing.
            try
            {
                if (e.Cancelled)
                {
                    MessageBox.Show("Process cancelled", AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }
                else
                {
                    //Write the results to a spreadsheet
                    this.lblProg.Invoke(new Action(logoOut));

                    // The output layout follows the same flag that chose the controller, so
                    // labeled lists are only written by SaveToExcel2.
                    if (blnMatTypes) 
                    {
                        SaveToExcel2();
                    }
                    else
                    {
                        SaveToExcel();
                    }

                    // blnKill can be set after a controller has already returned true; the results
                    // are then written but the run is reported as cancelled.
                    if (blnKill)
                    {
                        MessageBox.Show("Process cancelled", AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // When AppInfo.ao is false and AppInfo.ar returns more than 50, a modal
                        // frmWait built with that count is shown before the summary.
                        int intUses = AppInfo.ar();
                        if (!AppInfo.ao && intUses > 50)
                        {
                            Form frmWt = new frmWait(intUses);
                            frmWt.StartPosition = FormStartPosition.CenterParent;
                            frmWt.ShowDialog();
                        }
                        if (blnMatTypes)
                        {
                            // Summary shows placed pieces, pieces left unplaced and bars left
                            // unused.
                            MessageBox.Show(string.Format("   Reported pieces: {0}/{1}  Waste ND/I:{2}", lstResults.Count, lstProblemsRev.Count, lstWasteVol.Count), AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(string.Format("   Reported pieces: {0}/{1}  Waste ND/I:{2}", lstResults.Count, lstProblems.Count, lstWasteVol.Count), AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                    }
                    // The worker is no longer busy when this handler runs, so FormClosing lets
                    // this Close go through.
                    Close();
                }
            }

            catch (Exception ex)
            {
                // Write errors such as the row checks in the save methods land here and still
                // close the window.
                MessageBox.Show(ex.Message, AppInfo.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        //Abort the calculations when the window closes.
        private void frmOptDel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window also stops a running search, through the same flag that the loops
            // poll. The window stays until the worker reports, then RunWorkerCompleted closes it.
            blnKill = true;
            this.backgroundWorker1.CancelAsync();
            // While the worker runs, closing is refused; once it finishes, RunWorkerCompleted
            // calls Close again and the window closes.
            e.Cancel = backgroundWorker1.IsBusy;
        }

        /// <summary>
        /// Called through Invoke from the controllers so the label changes on the window thread;
        /// logoOut sets the same text.
        /// </summary>
        private void logoSort()
        {
            lblProg.Text = "Testing options.";
        }
        private void logoOut()
        {
            lblProg.Text = "Testing options.";
        }
        /// <summary>
        /// Invoked from the worker with the same value passed to ReportProgress, followed by a
        /// decoded suffix.
        /// </summary>
        private void progDisplay(int intPrg)
        {
            lblPercent.Text = intPrg.ToString() + StringDecoder.bt(575181700);
        }
    }
}
