/*
 * Lets the user pick image and recording formats, a save folder and a filename prefix, and
 * publishes the result through read-only properties and three path-preview events. The constructor
 * loads saved choices from a JSON settings file and fills both format lists from the label parts
 * of filter strings. When the stored folder is gone, it falls back through standard picture
 * folders, then starts a one-shot timer that resends previews once listeners have attached. Each
 * time the form is shown, its state is backed up so Cancel can restore it, and OK validates the
 * typed folder first. Closing only hides the form and writes the current properties back to the
 * settings file.
 */
namespace Thorlabs.TELDEVIA.SolneNo
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Thorlabs.TELDEVIA.Core;
    using Thorlabs.TELDEVIA.CoreInterfaces;
    using Thorlabs.TELDEVIA.Settings;
    using Thorlabs.TELDEVIA.ThorCamCore;

    /// <summary>
    /// One instance lives across showings: OK, Cancel and a user close all only hide it, so the
    /// properties below keep the last choices between showings.
    /// </summary>
    [Guid("1502C33D-E7AE-469B-8C8D-E5FD3CE2D735")]
    public class SaveConfigurationDialog : Form
    {
        /// <summary>
        /// Combined with the application data folder in InitializeSupport; the same file is written
        /// back on every FormClosing.
        /// </summary>
        private const string m_settingsFilename = "save_configuration.json";

        /// <summary>
        /// Loaded once at construction and kept so FormClosing can update and save the same
        /// dictionary.
        /// </summary>
        private ISettingDictionary m_settingsDictionary;

        /// <summary>
        /// BackupOriginalSaveConfiguration fills these each time the form becomes visible, and
        /// RestoreOriginalSaveConfiguration puts them back when Cancel is pressed.
        /// </summary>
        private string m_originalFilePrefix;
        private string m_originalFolderPath;
        private bool m_originalQuickSaveCheckboxState;
        private bool m_originalDisableLiveView;
        private string m_originalRecordingFileExtension;
        private string m_originalSnapshotFileExtension;

        /// <summary>
        /// ValidateFolderPath checks the typed folder against this set, and GetSafeFilePath strips
        /// the same characters.
        /// </summary>
        private readonly char[] m_invalidPathCharacters = Path.GetInvalidPathChars();
        /// <summary>
        /// These hold full combo labels, not bare extensions; the preview methods pass them to
        /// GetFileExtension, and they change together with SNAPSHOTFILEEXTENSION and
        /// RECORDINGFILEEXTENSION.
        /// </summary>
        private string m_currentImageSaveFileExtensionString = "";
        private string m_currentRecordingAndTimedSeriesSaveFileExtensionString = "";
        /// <summary>
        /// Both are filter strings in alternating label|pattern form, and only the even-indexed
        /// labels become combo items.
        /// </summary>
        private string m_recordingSaveFilter;
        private string m_snapshotSaveFilter;

        private IContainer components;
        private Panel panelMain;
        private ComboBox cbSaveFormat;
        private Label lblImageSaveFormat;
        private TextBox tbFolderPath;
        private Label lblFolderPath;
        private TextBox tbImagePrefix;
        private Label lblFilename;
        private Label lblPathPreview;
        private Button btnFolderBrowse;
        private Button btnCancel;
        private Button btnFinalizeSaveConfiguration;
        private CheckBox checkBoxSaveAnnotations;
        private Label lblRecordingFormat;
        private ComboBox cbRecordingFormat;
        /// <summary>
        /// Started at the end of construction and torn down on its first tick, so it fires once.
        /// </summary>
        private Timer m_postFormConstructionTimer;
        private CheckBox checkBoxQuickSave;
        private CheckBox cbDisableView;

        /// <summary>
        /// Receives the full preview path, or an empty string when no path can be formed.
        /// </summary>
        public delegate void SavePathPreviewChangedHandler(string newSavePathPreview);

        #region Constructors
        /// <summary>
        /// InitializeComponent runs first because InitializeSupport fills and selects the combo
        /// boxes it creates.
        /// </summary>
        public SaveConfigurationDialog(string snapshotFilterFormatString, string recordingFilterFormatString, IMessageReporter messageReporter)
        {
            this.InitializeComponent();

            Verify.IsNotNull(messageReporter, nameof(messageReporter));
            Verify.IsNotNullOrWhitespace(snapshotFilterFormatString, nameof(snapshotFilterFormatString));
            Verify.IsNotNullOrWhitespace(recordingFilterFormatString, nameof(recordingFilterFormatString));

            // Must be set before InitializeSupport, since the combo handlers it triggers reach
            // GetFileExtension, which reports unknown formats through this reporter.
            this.MessageReporter = messageReporter;

            this.InitializeSupport(snapshotFilterFormatString, recordingFilterFormatString);
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised by UpdateRecordingSavePreview whenever the recording format, folder or filename
        /// changes; late subscribers get a first value from the post-construction timer.
        /// </summary>
        public event SavePathPreviewChangedHandler RecordingSavePathPreviewChangedEvent;

        /// <summary>
        /// Carries a path without a timestamp, and is empty unless quick save is on.
        /// </summary>
        public event SavePathPreviewChangedHandler TimedSeriesSavePathPreviewChangedEvent;

        /// <summary>
        /// Raised after the recording preview in UpdatePathPreview, so its path is the one left on
        /// the dialog's preview label.
        /// </summary>
        public event SavePathPreviewChangedHandler ImageSavePathPreviewChangedEvent;
        #endregion

        #region Properties
        /// <summary>
        /// The prefix with invalid filename characters removed by tbImagePrefix_TextChanged.
        /// </summary>
        public string FILENAME { get; private set; }

        public string FOLDERPATH { get; private set; }

        /// <summary>
        /// 8 or 16, read from the selected recording label by ExtractBitDepth.
        /// </summary>
        public short RequestedBitDepth_forRecordingAndTimedSeries { get; private set; }

        public short RequestedBitDepth_forSnapshot { get; private set; }

        /// <summary>
        /// True only when the recording label lacks .avi and the live-view box is both checked and
        /// enabled; it is set on OK, on Cancel and on each change of that box.
        /// </summary>
        public bool ISVIEWDISABLED { get; private set; }

        /// <summary>
        /// Follows FOLDERPATH each time a folder is accepted or restored; callers may also set it.
        /// </summary>
        public string LASTSAVEFOLDERPATH { get; set; }

        public IMessageReporter MessageReporter { get; }

        public bool QUICKSAVEISENABLED { get; private set; }

        /// <summary>
        /// Holds the whole selected combo label, not just an extension.
        /// </summary>
        public string RECORDINGFILEEXTENSION { get; private set; }

        /// <summary>
        /// The last writer wins: each format handler sets it from whether its label contains with
        /// Annotations, and the hidden annotations checkbox writes it too.
        /// </summary>
        public bool SAVEANNOTATIONS { get; set; }

        public string SNAPSHOTFILEEXTENSION { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the properties and checkboxes into the backup fields, then pushes the properties
        /// back into the text boxes and combos. Setting the prefix text runs
        /// tbImagePrefix_TextChanged, and a changed selection runs the combo handlers, so the
        /// previews refresh as a side effect.
        /// </summary>
        private void BackupOriginalSaveConfiguration()
        {
            this.m_originalFolderPath = this.FOLDERPATH;
            this.m_originalFilePrefix = this.FILENAME;
            this.m_originalSnapshotFileExtension = this.SNAPSHOTFILEEXTENSION;
            this.m_originalRecordingFileExtension = this.RECORDINGFILEEXTENSION;
            this.m_originalQuickSaveCheckboxState = checkBoxQuickSave.Checked;
            this.m_originalDisableLiveView = this.cbDisableView.Checked;

            this.tbFolderPath.Text = this.FOLDERPATH;
            this.tbImagePrefix.Text = this.FILENAME;

            // Uses Contains rather than equality, so the first label containing the stored label
            // wins; if none does, the selection is left unchanged.
            for (int i = 0; i < this.cbSaveFormat.Items.Count; i++)
            {
                if ((this.cbSaveFormat.Items[i].ToString()).Contains(this.SNAPSHOTFILEEXTENSION))
                {
                    this.cbSaveFormat.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < cbRecordingFormat.Items.Count; i++)
            {
                if ((this.cbRecordingFormat.Items[i].ToString()).Contains(this.RECORDINGFILEEXTENSION))
                {
                    this.cbRecordingFormat.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the backed-up choices before hiding, so properties read after Cancel match
        /// those from the moment the form was shown.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.RestoreOriginalSaveConfiguration();
            this.UpdatePathPreview();
            this.Hide();
            
            // Recomputed from the restored recording label and checkbox; an .avi recording never
            // disables live view.
            var recordingsSelection = this.cbRecordingFormat.Items[this.cbRecordingFormat.SelectedIndex].ToString();
            if (!recordingsSelection.Contains(".avi") && this.cbDisableView.Checked && this.cbDisableView.Enabled)
            {
                this.ISVIEWDISABLED = true;
            }
            else
            {
                this.ISVIEWDISABLED = false;
            }
        }

        /// <summary>
        /// Only a thrown exception keeps the dialog open, so a false result from ValidateFolderPath
        /// still lets the form hide.
        /// </summary>
        private void btnFinalizeSaveConfiguration_Click(object sender, EventArgs e)
        {
            string lastValidFolderPath = this.FOLDERPATH;
            try
            {
                this.ValidateFolderPath();
            }
            catch (Exception ex)
            {
                // The text box goes back to the last accepted folder, so the shown text matches
                // FOLDERPATH.
                this.MessageReporter.ReportMessage("Could not process the save folder path entered:\n" + tbFolderPath.Text, ex.Message, MessageTypeHint.Failure);
                this.tbFolderPath.Text = lastValidFolderPath;
                return;
            }
            this.Hide();
            var recordingsSelection = this.cbRecordingFormat.Items[this.cbRecordingFormat.SelectedIndex].ToString();
            if(!recordingsSelection.Contains(".avi") && this.cbDisableView.Checked && this.cbDisableView.Enabled)
            {
                this.ISVIEWDISABLED = true;
            }
            else
            {
                this.ISVIEWDISABLED = false;
            }
        }

        /// <summary>
        /// The picker starts at the current folder and requires an existing path; a confirmed
        /// choice is taken directly without ValidateFolderPath.
        /// </summary>
        private void btnFolderBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                string selectedFolderPath;
                if (OpenFolderDialog(this.FOLDERPATH, "Select Folder to Save Images to", out selectedFolderPath, true))
                {
                    this.FOLDERPATH = selectedFolderPath;
                    this.tbFolderPath.Text = this.FOLDERPATH;
                    this.UpdatePathPreview();
                }
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Error using folder browser.", ex.Message, MessageTypeHint.Failure);
            }
        }

        /// <summary>
        /// Checked alone is not enough: a box disabled by an .avi recording format never sets the
        /// flag.
        /// </summary>
        private void cbDisableView_CheckedChanged(object sender, EventArgs e)
        {
            this.ISVIEWDISABLED = this.cbDisableView.Checked && this.cbDisableView.Enabled;
        }

        /// <summary>
        /// Each selection updates the recording label fields and bit depth. ExtractBitDepth throws
        /// for a label with neither 16 nor 8, and it does so before the previews are refreshed.
        /// </summary>
        private void cbRecordingFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selection = cbRecordingFormat.Items[cbRecordingFormat.SelectedIndex].ToString();
            this.m_currentRecordingAndTimedSeriesSaveFileExtensionString = this.RECORDINGFILEEXTENSION = selection;
            this.RequestedBitDepth_forRecordingAndTimedSeries = ExtractBitDepth(selection);
            // .avi recordings keep live view, so the option is greyed out for them.
            this.cbDisableView.Enabled = !selection.Contains(".avi");

            // This overwrites SAVEANNOTATIONS from the recording label; a later snapshot selection
            // overwrites it again.
            this.SAVEANNOTATIONS = selection.Contains("with Annotations");
            this.UpdateRecordingSavePreview();
            this.UpdateTimedSeriesSavePreview();
        }

        /// <summary>
        /// Mirrors the recording handler for snapshots, but leaves the live-view option alone and
        /// refreshes only the image preview.
        /// </summary>
        private void cbSaveFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selection = this.cbSaveFormat.Items[this.cbSaveFormat.SelectedIndex].ToString();
            this.m_currentImageSaveFileExtensionString = this.SNAPSHOTFILEEXTENSION = selection;
            this.RequestedBitDepth_forSnapshot = ExtractBitDepth(selection);
            this.SAVEANNOTATIONS = selection.Contains("with Annotations");
            this.UpdateImageSavePreview();
        }

        /// <summary>
        /// EnableQuickSave(true) re-enables every panel control, including the live-view box, so
        /// that box is disabled again here when the recording format is .avi.
        /// </summary>
        private void checkBoxQuickSave_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableQuickSave(checkBoxQuickSave.Checked);

            if (cbRecordingFormat.Items[cbRecordingFormat.SelectedIndex].ToString().Contains(".avi"))
            {
                this.cbDisableView.Enabled = false;
            }
        }

        private void checkBoxSaveAnnotations_CheckedChanged(object sender, EventArgs e)
        {
            this.SAVEANNOTATIONS = this.checkBoxSaveAnnotations.Checked;
        }

        /// <summary>
        /// Turning quick save off disables every control on the panel. The quick-save box,
        /// annotations box, OK and Cancel are then switched back on, so the user can still
        /// re-enable quick save or leave.
        /// </summary>
        private void EnableQuickSave(bool isQuickSaveEnabled)
        {
            //set flag
            this.QUICKSAVEISENABLED = isQuickSaveEnabled;

            //enable
            foreach (Control ctrl in panelMain.Controls)
            {
                ctrl.Enabled = isQuickSaveEnabled;
            }

            this.checkBoxQuickSave.Enabled = true;
            this.checkBoxSaveAnnotations.Enabled = true;
            this.btnFinalizeSaveConfiguration.Enabled = true;
            this.btnCancel.Enabled = true;
            // Only the timed-series preview depends on QUICKSAVEISENABLED, so only it is refreshed
            // here.
            this.UpdateTimedSeriesSavePreview();
        }

        /// <summary>
        /// 16 is tested first, so a label containing both numbers yields 16, while a label with
        /// 8-bit yields 8. Any other label throws ArgumentException.
        /// </summary>
        private static short ExtractBitDepth(string selectionString)
        {
            if (selectionString.Contains("16"))
            {
                return 16;
            }
            if (selectionString.Contains("8"))
            {
                return 8;
            }

            throw new ArgumentException("The save configuration tool cannot ascertain which bit depth is requested by the user");
        }

        /// <summary>
        /// Splitting on the invalid characters and concatenating the pieces deletes them; for
        /// example, a:b becomes ab because ':' is invalid in file names.
        /// </summary>
        private string GetSafeFilename(string candidate)
        {
            return string.Concat(candidate.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Performs the same removal for path characters, used when ValidateFolderPath offers a
        /// corrected folder.
        /// </summary>
        private string GetSafeFilePath(string candidate)
        {
            return string.Concat(candidate.Split(Path.GetInvalidPathChars()));
        }

        /// <summary>
        /// Reads the saved parameters, fills both format lists and picks a folder, then sets the
        /// properties and controls. The combo selections here run their handlers while FOLDERPATH
        /// and FILENAME are still unset, so the previews stay empty until the later
        /// UpdatePathPreview call.
        /// </summary>
        private void InitializeSupport(string snapshotFilterFormatString, string recordingFilterFormatString)
        {
            // Get the default settings
            var filepath = Path.Combine(ThorCamUtilities.GetTeldeviaAppDataFolder_createIfNotExist(), m_settingsFilename);
            this.m_settingsDictionary = SettingDictionary.FromFile(filepath);

            //get the parameters from the our configuration object.
            SaveConfigurationSettingsParameters saveParameters = SaveConfigurationSettingsParameters.FromSettingsDictionary(this.m_settingsDictionary);

            // Populate the formats
            this.m_snapshotSaveFilter = snapshotFilterFormatString;
            this.m_recordingSaveFilter = recordingFilterFormatString;

            checkBoxSaveAnnotations.Checked = saveParameters.SaveAnnotationsEnable;
            //NOT AVAILABLE as of ThorCam version 3.4
            checkBoxSaveAnnotations.Visible = false;
            // The combo selections below run their handlers, which replace this value from the
            // format labels.
            this.SAVEANNOTATIONS = checkBoxSaveAnnotations.Checked;

            {
                int index = 0;
                int selectedIndex = 0;
                // Only even-indexed parts are labels, so A|*.a|B|*.b adds A and B. A stored type
                // matching no label leaves index 0 selected.
                string[] recordingFilterParts = this.m_recordingSaveFilter.Split("|".ToCharArray());
                for (int i = 0; i < recordingFilterParts.Length; i += 2)
                {
                    string saveFormat = recordingFilterParts[i];
                    if (saveFormat.Equals(saveParameters.TimedSeriesAndRecordType))
                    {
                        selectedIndex = index;
                    }
                    this.cbRecordingFormat.Items.Add(saveFormat);
                    index++;
                }
                // Selecting here runs cbRecordingFormat_SelectedIndexChanged, so a selected label
                // without 8 or 16 throws during construction.
                this.cbRecordingFormat.SelectedIndex = selectedIndex;
                // Keeps the combo box white; it otherwise turns gray after the directory is renamed.
                this.cbRecordingFormat.BackColor = System.Drawing.Color.White;
                this.cbRecordingFormat.FlatStyle = FlatStyle.Flat;
            }

            {
                int index = 0;
                int selectedIndex = 0;
                var snapshotFilterParts = this.m_snapshotSaveFilter.Split("|".ToCharArray());
                for (int i = 0; i < snapshotFilterParts.Length; i += 2)
                {
                    var saveFormat = snapshotFilterParts[i];
                    if (saveFormat.Equals(saveParameters.ImageSaveType))
                    {
                        selectedIndex = index;
                    }
                    this.cbSaveFormat.Items.Add(saveFormat);
                    index++;
                }
                // Runs after the recording block, so the snapshot label decides SAVEANNOTATIONS at
                // load.
                this.cbSaveFormat.SelectedIndex = selectedIndex;
                // Keeps the combo box white; it otherwise turns gray after the directory is renamed.
                this.cbSaveFormat.BackColor = System.Drawing.Color.White;
                this.cbSaveFormat.FlatStyle = FlatStyle.Flat;
            }

            //check for a missing folder.
            string folderStorePath = saveParameters.FolderPath;
            // Falls back through My Pictures, the common pictures folder and the personal folder;
            // if none exists, FOLDERPATH is empty and every preview stays blank until a folder is
            // chosen.
            if (!Directory.Exists(folderStorePath))
            {
                //point back to the My Pictures folder for now
                folderStorePath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                // If My Pictures folder is missing back up to the default public folder
                if (!Directory.Exists(folderStorePath))
                {
                    folderStorePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures);

                    // If Public pictures folder is missing back up to the personal folder
                    if (!Directory.Exists(folderStorePath))
                    {
                        folderStorePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                        // If Personal folder is missing back up to nothing :(
                        if (!Directory.Exists(folderStorePath))
                        {
                            // Sadly the local user will have to enter in a filepath.
                            folderStorePath = string.Empty;
                        }
                    }
                }
            }

            this.FOLDERPATH = folderStorePath;
            this.LASTSAVEFOLDERPATH = this.FOLDERPATH;
            this.FILENAME = saveParameters.Filename;
            this.SNAPSHOTFILEEXTENSION = this.cbSaveFormat.Items[cbSaveFormat.SelectedIndex].ToString();
            this.RECORDINGFILEEXTENSION = this.cbRecordingFormat.Items[cbRecordingFormat.SelectedIndex].ToString();
            this.m_currentImageSaveFileExtensionString = this.SNAPSHOTFILEEXTENSION;
            this.m_currentRecordingAndTimedSeriesSaveFileExtensionString = this.RECORDINGFILEEXTENSION;
            // This is the first preview call with FOLDERPATH and FILENAME set, so it is the first
            // to produce non-empty paths.
            this.UpdatePathPreview();
            // This backup is taken before the checkboxes below are set; it is replaced when the
            // form is first shown.
            this.BackupOriginalSaveConfiguration();

            this.tbFolderPath.Text = this.FOLDERPATH;
            this.tbImagePrefix.Text = this.FILENAME;

            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, which would otherwise leave the panel enabled when quick save is
            // stored as off.
            this.EnableQuickSave(saveParameters.QuickSaveEnable);
            this.checkBoxQuickSave.Checked = saveParameters.QuickSaveEnable;

            this.cbDisableView.Checked = saveParameters.DisableLiveViewEnable;


            // Events raised during construction had no listeners, since callers can only subscribe
            // after the constructor returns; the tick 100 ms later resends them.
            this.m_postFormConstructionTimer.Interval = 100;
            this.m_postFormConstructionTimer.Start();
        }

        /// <summary>
        /// Both branches unhook, stop and dispose the timer so it runs once; previews are resent
        /// only if at least one of the three events has a subscriber.
        /// </summary>
        private void m_postFormConstructionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.ImageSavePathPreviewChangedEvent != null || this.RecordingSavePathPreviewChangedEvent != null || this.TimedSeriesSavePathPreviewChangedEvent != null)
                {
                    this.m_postFormConstructionTimer.Tick -= this.m_postFormConstructionTimer_Tick;
                    this.m_postFormConstructionTimer.Stop();
                    this.m_postFormConstructionTimer.Dispose();
                    this.m_postFormConstructionTimer = null;

                    this.UpdatePathPreview();
                }
                else
                {
                    this.m_postFormConstructionTimer.Tick -= this.m_postFormConstructionTimer_Tick;
                    this.m_postFormConstructionTimer.Stop();
                    this.m_postFormConstructionTimer.Dispose();
                    this.m_postFormConstructionTimer = null;
                }
            }
            catch (Exception exception)
            {
                this.MessageReporter.ReportMessage(exception.Message, exception.ToString(), MessageTypeHint.Failure);
            }
        }

        /// <summary>
        /// Returns true with the chosen path only when the user confirms. A cancelled dialog gives
        /// false and a null path, and so does a thrown error, which is also reported.
        /// </summary>
        private bool OpenFolderDialog(string initialFolderPathOrNull, string descriptionText, out string folderPath, bool ensurePathExists)
        {
            try
            {
                folderPath = null;
                // Microsoft's modern Open File Dialog is vastly superior to the old one.
                Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog folderBrowserDialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
                {
                    IsFolderPicker = true,
                    Title = descriptionText,
                    AddToMostRecentlyUsedList = false,
                    AllowNonFileSystemItems = false,
                    EnsureFileExists = ensurePathExists,
                    EnsurePathExists = ensurePathExists,
                    EnsureReadOnly = false,
                    EnsureValidNames = false,
                    Multiselect = false,
                    ShowPlacesList = true,
                    DefaultDirectory = initialFolderPathOrNull,
                    InitialDirectory = initialFolderPathOrNull
                };

                if (folderBrowserDialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                {
                    folderPath = folderBrowserDialog.FileName;
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Error leveraging CommonOpenFileDialog.", ex.Message, MessageTypeHint.Failure);
                folderPath = null;
            }
            return false;
        }

        /// <summary>
        /// A close by the user is cancelled and the form is only hidden, so one instance is reused.
        /// Whatever the properties hold at that moment is written to the settings file.
        /// </summary>
        private void QuickSaveConfigurator_FormClosing(object sender, FormClosingEventArgs e)
        {
            //tell it to close only with its owner or the session.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            // Hidden in every case; when the close does not come from the user, Cancel stays false
            // and the form really closes.
            this.Hide();

            //store for next time.
            var saveParameters = new SaveConfigurationSettingsParameters(this.SNAPSHOTFILEEXTENSION, this.RECORDINGFILEEXTENSION, this.FOLDERPATH, this.FILENAME, this.SAVEANNOTATIONS, this.QUICKSAVEISENABLED, cbDisableView.Checked);
            // FILENAME and the format labels change as the user types or picks, so closing in the
            // middle of an edit stores those live values.
            saveParameters.SetInSettingDictionary(this.m_settingsDictionary);
            //save to disk
            this.m_settingsDictionary.Save();
        }

        /// <summary>
        /// Each showing records the current state for Cancel and puts keyboard focus on OK.
        /// </summary>
        private void QuickSaveConfigurator_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.BackupOriginalSaveConfiguration();
                this.btnFinalizeSaveConfiguration.Select();
            }
        }

        /// <summary>
        /// Resets LASTSAVEFOLDERPATH along with the folder. Setting the checkboxes last raises
        /// their handlers only if a value changed, which then re-runs EnableQuickSave and the
        /// live-view flag.
        /// </summary>
        private void RestoreOriginalSaveConfiguration()
        {
            this.FOLDERPATH = this.m_originalFolderPath;
            this.LASTSAVEFOLDERPATH = this.FOLDERPATH;
            this.FILENAME = this.m_originalFilePrefix;
            this.SNAPSHOTFILEEXTENSION = this.m_originalSnapshotFileExtension;
            this.RECORDINGFILEEXTENSION = this.m_originalRecordingFileExtension;
            // Re-selecting the combos runs their handlers again for the bit depths and previews;
            // the snapshot label then decides SAVEANNOTATIONS, as at load.
            this.cbRecordingFormat.SelectedIndex = this.cbRecordingFormat.Items.IndexOf(this.m_originalRecordingFileExtension);
            this.cbSaveFormat.SelectedIndex = this.cbSaveFormat.Items.IndexOf(this.m_originalSnapshotFileExtension);
            this.SAVEANNOTATIONS = this.SNAPSHOTFILEEXTENSION.Contains("with Annotations");
            this.checkBoxQuickSave.Checked = this.m_originalQuickSaveCheckboxState;
            this.cbDisableView.Checked = this.m_originalDisableLiveView;
        }

        /// <summary>
        /// Maps a format label to an extension by substring, checked in the order tif, png, jpg,
        /// bmp, avi, so a label naming both tif and avi yields .tif. An unmatched label is reported
        /// and gives null, which adds nothing when concatenated in the preview methods.
        /// </summary>
        private string GetFileExtension(string filename)
        {
            if (filename.Contains("tif"))
            {
                return ".tif";
            }
            if (filename.Contains("png"))
            {
                return ".png";
            }
            if (filename.Contains("jpg"))
            {
                return ".jpg";
            }
            if (filename.Contains("bmp"))
            {
                return ".bmp";
            }
            if (filename.Contains("avi"))
            {
                return ".avi";
            }

            this.MessageReporter.ReportMessage("Attempted to use unknown save format", null, MessageTypeHint.Other);
            return null;
        }

        /// <summary>
        /// Validates only on Return; any failure restores the last accepted folder text.
        /// </summary>
        private void tbFolderPath_KeyDown(object sender, KeyEventArgs e)
        {
            string lastValidFolderPath = this.FOLDERPATH;
            try
            {
                if (e.KeyCode == Keys.Return) this.ValidateFolderPath();
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Could not process the save folder path entered:\n" + tbFolderPath.Text, ex.Message, MessageTypeHint.Failure);
                this.tbFolderPath.Text = lastValidFolderPath;
            }
        }

        /// <summary>
        /// Focus leaving the box, for example to click OK, validates the typed folder before the OK
        /// handler validates it again.
        /// </summary>
        private void tbFolderPath_Leave(object sender, EventArgs e)
        {
            string lastValidFolderPath = this.FOLDERPATH;
            try
            {
                this.ValidateFolderPath();
            }
            catch (Exception ex)
            {
                this.MessageReporter.ReportMessage("Could not process the save folder path entered:\n" + tbFolderPath.Text, ex.Message, MessageTypeHint.Failure);
                this.tbFolderPath.Text = lastValidFolderPath;
            }
        }

        /// <summary>
        /// Invalid characters are removed as they are typed. Writing the cleaned text back raises
        /// TextChanged again only if it differs, and that second pass finds nothing to remove.
        /// </summary>
        private void tbImagePrefix_TextChanged(object sender, EventArgs e)
        {
            var newFilename = this.GetSafeFilename(tbImagePrefix.Text);
            this.FILENAME = newFilename;
            this.tbImagePrefix.Text = this.FILENAME;
            this.UpdatePathPreview();
        }

        /// <summary>
        /// For example, folder C:\Pics, prefix img and a tif label give
        /// C:\Pics\img_{Timestamp}.tif; if either part is empty, the path is empty.
        /// </summary>
        private void UpdateImageSavePreview()
        {
            string previewSavePath = "";
            if (!string.IsNullOrEmpty(this.FOLDERPATH) && !string.IsNullOrEmpty(this.FILENAME))
            {
                var ext = this.GetFileExtension(this.m_currentImageSaveFileExtensionString);
                previewSavePath = Path.Combine(this.FOLDERPATH, this.FILENAME + "_{Timestamp}" + ext);
            }
            this.lblPathPreview.Text = "Path Preview: " + previewSavePath;

            this.ImageSavePathPreviewChangedEvent?.Invoke(previewSavePath);
        }

        /// <summary>
        /// Works like the image preview but uses _{TimeStamp} and the recording label. It writes
        /// the shared preview label first, and UpdatePathPreview then overwrites that label with
        /// the image path.
        /// </summary>
        private void UpdateRecordingSavePreview()
        {
            string previewSavePath = "";
            if (!string.IsNullOrEmpty(this.FOLDERPATH) && !string.IsNullOrEmpty(this.FILENAME))
            {
                var ext = this.GetFileExtension(this.m_currentRecordingAndTimedSeriesSaveFileExtensionString);
                previewSavePath = Path.Combine(this.FOLDERPATH, this.FILENAME + "_{TimeStamp}" + ext);
            }
            this.lblPathPreview.Text = "Path Preview: " + previewSavePath;

            this.RecordingSavePathPreviewChangedEvent?.Invoke(previewSavePath);
        }

        /// <summary>
        /// Timed-series paths carry no timestamp, as in C:\Pics\img.avi, and stay empty while quick
        /// save is off; this method never touches the preview label.
        /// </summary>
        private void UpdateTimedSeriesSavePreview()
        {
            string previewSavePath = "";
            if (this.QUICKSAVEISENABLED && !string.IsNullOrEmpty(this.FOLDERPATH) && !string.IsNullOrEmpty(this.FILENAME))
            {
                var ext = this.GetFileExtension(this.m_currentRecordingAndTimedSeriesSaveFileExtensionString);
                previewSavePath = Path.Combine(this.FOLDERPATH, this.FILENAME + ext);
            }

            this.TimedSeriesSavePathPreviewChangedEvent?.Invoke(previewSavePath);
        }

        /// <summary>
        /// The order decides the label text, because the image preview runs after the recording
        /// one.
        /// </summary>
        private void UpdatePathPreview()
        {
            this.UpdateRecordingSavePreview();
            this.UpdateImageSavePreview();
            this.UpdateTimedSeriesSavePreview();
        }

        /// <summary>
        /// Returns true only when the typed folder already exists. Invalid characters lead to an
        /// offer to create the cleaned path, and a missing folder on an existing root leads to an
        /// offer to create it; otherwise the text reverts. Exceptions from the directory calls
        /// reach the callers, which report them and restore the text.
        /// </summary>
        private bool ValidateFolderPath()
        {
            bool isValidPathFormat = true;
            if (tbFolderPath.Text.IndexOfAny(this.m_invalidPathCharacters) != -1) // -1 means not found.
			{
                var safePath = this.GetSafeFilePath(tbFolderPath.Text);
                // An entry made only of invalid characters leaves nothing to offer, so no dialog
                // appears.
                if (safePath.Length > 0)
                {
                    DialogResult r = MessageBox.Show("Folder path contains invalid characters:\n\n" + tbFolderPath.Text + "\n\nThis would be a valid folder path:\n\n" + safePath + "\n\nWould you like me to create it for you?",
                        "Folder Does Not Exist.",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    if (r == DialogResult.Yes)
					{
                        Directory.CreateDirectory(safePath);
                        FOLDERPATH = safePath;
                        this.LASTSAVEFOLDERPATH = this.FOLDERPATH;
                    }
                    else
					{
                        tbFolderPath.Text = this.FOLDERPATH;
					}
				}
                isValidPathFormat = false;
			}

            //Folder exists so move forward with it.
            else if (Directory.Exists(tbFolderPath.Text))
            {
                this.FOLDERPATH = tbFolderPath.Text;
                this.LASTSAVEFOLDERPATH = this.FOLDERPATH;
            }

            else
            {
                //Since it does not exist and we don't know if it's part of a larger path, or something we can create
                //we need more info.
                var rootPath = Directory.GetDirectoryRoot(tbFolderPath.Text);

                // GetDirectoryRoot gives C:\ for C:\Pics\New, and creating the folder is offered
                // only when that root exists.
                if (Directory.Exists(rootPath))
                {
                    DialogResult r = MessageBox.Show("Folder does not exist:\n\n" + tbFolderPath.Text + "\n\nWould you like me to create it for you?",
                        "Folder Does Not Exist.",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);
                    if (r == DialogResult.Yes)
                    {
                        Directory.CreateDirectory(tbFolderPath.Text);
                        this.FOLDERPATH = tbFolderPath.Text;
                        this.LASTSAVEFOLDERPATH = this.FOLDERPATH;
                    }
                    else
                    {
                        tbFolderPath.Text = this.FOLDERPATH;
                    }
                }
                else
                {
                    MessageBox.Show("The root directory does not exist:\n\n" + rootPath + "\n\nIt is not possible to create your folder.\nPlease select a different save folder.",
                        "Root Directory Does Not Exist.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    tbFolderPath.Text = this.FOLDERPATH;
                }
                isValidPathFormat = false;
            }

            this.UpdatePathPreview();
            return isValidPathFormat;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// components holds the timer created in InitializeComponent along with any other designer
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer defaults that matter to the logic are quick save unchecked, the live-view
        /// box disabled and the annotations box checked; InitializeSupport then sets the checkboxes
        /// from the stored settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelMain = new Panel();
            this.cbDisableView = new CheckBox();
            this.checkBoxQuickSave = new CheckBox();
            this.cbRecordingFormat = new ComboBox();
            this.lblRecordingFormat = new Label();
            this.checkBoxSaveAnnotations = new CheckBox();
            this.btnFolderBrowse = new Button();
            this.btnCancel = new Button();
            this.btnFinalizeSaveConfiguration = new Button();
            this.lblPathPreview = new Label();
            this.tbImagePrefix = new TextBox();
            this.lblFilename = new Label();
            this.tbFolderPath = new TextBox();
            this.lblFolderPath = new Label();
            this.cbSaveFormat = new ComboBox();
            this.lblImageSaveFormat = new Label();
            this.m_postFormConstructionTimer = new Timer(this.components);
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMain.Controls.Add(this.cbDisableView);
            this.panelMain.Controls.Add(this.checkBoxQuickSave);
            this.panelMain.Controls.Add(this.cbRecordingFormat);
            this.panelMain.Controls.Add(this.lblRecordingFormat);
            this.panelMain.Controls.Add(this.checkBoxSaveAnnotations);
            this.panelMain.Controls.Add(this.btnFolderBrowse);
            this.panelMain.Controls.Add(this.btnCancel);
            this.panelMain.Controls.Add(this.btnFinalizeSaveConfiguration);
            this.panelMain.Controls.Add(this.lblPathPreview);
            this.panelMain.Controls.Add(this.tbImagePrefix);
            this.panelMain.Controls.Add(this.lblFilename);
            this.panelMain.Controls.Add(this.tbFolderPath);
            this.panelMain.Controls.Add(this.lblFolderPath);
            this.panelMain.Controls.Add(this.cbSaveFormat);
            this.panelMain.Controls.Add(this.lblImageSaveFormat);
            this.panelMain.Location = new System.Drawing.Point(15, 15);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(664, 241);
            this.panelMain.TabIndex = 0;
            // 
            // cbDisableView
            // 
            this.cbDisableView.AutoSize = true;
            this.cbDisableView.Enabled = false;
            this.cbDisableView.Location = new System.Drawing.Point(488, 49);
            this.cbDisableView.Margin = new Padding(2, 2, 2, 2);
            this.cbDisableView.Name = "cbDisableView";
            this.cbDisableView.Size = new System.Drawing.Size(179, 17);
            this.cbDisableView.TabIndex = 14;
            this.cbDisableView.Text = "Disable live view while recording";
            this.cbDisableView.UseVisualStyleBackColor = true;
            this.cbDisableView.CheckedChanged += new EventHandler(this.cbDisableView_CheckedChanged);
            // 
            // checkBoxQuickSave
            // 
            this.checkBoxQuickSave.AutoSize = true;
            this.checkBoxQuickSave.Location = new System.Drawing.Point(488, 14);
            this.checkBoxQuickSave.Name = "checkBoxQuickSave";
            this.checkBoxQuickSave.Size = new System.Drawing.Size(82, 17);
            this.checkBoxQuickSave.TabIndex = 13;
            this.checkBoxQuickSave.Text = "Quick Save";
            this.checkBoxQuickSave.UseVisualStyleBackColor = true;
            this.checkBoxQuickSave.CheckedChanged += new EventHandler(this.checkBoxQuickSave_CheckedChanged);
            // 
            // cbRecordingFormat
            // 
            this.cbRecordingFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRecordingFormat.FormattingEnabled = true;
            this.cbRecordingFormat.Location = new System.Drawing.Point(133, 49);
            this.cbRecordingFormat.Name = "cbRecordingFormat";
            this.cbRecordingFormat.Size = new System.Drawing.Size(340, 21);
            this.cbRecordingFormat.TabIndex = 12;
            this.cbRecordingFormat.SelectedIndexChanged += new EventHandler(this.cbRecordingFormat_SelectedIndexChanged);
            // 
            // lblRecordingFormat
            // 
            this.lblRecordingFormat.AutoSize = true;
            this.lblRecordingFormat.Location = new System.Drawing.Point(16, 53);
            this.lblRecordingFormat.Name = "lblRecordingFormat";
            this.lblRecordingFormat.Size = new System.Drawing.Size(118, 13);
            this.lblRecordingFormat.TabIndex = 11;
            this.lblRecordingFormat.Text = "Timed Series && Record:";
            // 
            // checkBoxSaveAnnotations
            // 
            this.checkBoxSaveAnnotations.AutoSize = true;
            this.checkBoxSaveAnnotations.Checked = true;
            this.checkBoxSaveAnnotations.CheckState = CheckState.Checked;
            this.checkBoxSaveAnnotations.Location = new System.Drawing.Point(488, 153);
            this.checkBoxSaveAnnotations.Name = "checkBoxSaveAnnotations";
            this.checkBoxSaveAnnotations.Size = new System.Drawing.Size(110, 17);
            this.checkBoxSaveAnnotations.TabIndex = 10;
            this.checkBoxSaveAnnotations.Text = "Save Annotations";
            this.checkBoxSaveAnnotations.UseVisualStyleBackColor = true;
            this.checkBoxSaveAnnotations.CheckedChanged += new EventHandler(this.checkBoxSaveAnnotations_CheckedChanged);
            // 
            // btnFolderBrowse
            // 
            this.btnFolderBrowse.Location = new System.Drawing.Point(488, 85);
            this.btnFolderBrowse.Name = "btnFolderBrowse";
            this.btnFolderBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnFolderBrowse.TabIndex = 9;
            this.btnFolderBrowse.Text = "Browse";
            this.btnFolderBrowse.UseVisualStyleBackColor = true;
            this.btnFolderBrowse.Click += new EventHandler(this.btnFolderBrowse_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(329, 187);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 42);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnFinalizeSaveConfiguration
            // 
            this.btnFinalizeSaveConfiguration.Location = new System.Drawing.Point(189, 187);
            this.btnFinalizeSaveConfiguration.Name = "btnFinalizeSaveConfiguration";
            this.btnFinalizeSaveConfiguration.Size = new System.Drawing.Size(75, 42);
            this.btnFinalizeSaveConfiguration.TabIndex = 7;
            this.btnFinalizeSaveConfiguration.Text = "OK";
            this.btnFinalizeSaveConfiguration.UseVisualStyleBackColor = true;
            this.btnFinalizeSaveConfiguration.Click += new EventHandler(this.btnFinalizeSaveConfiguration_Click);
            // 
            // lblPathPreview
            // 
            this.lblPathPreview.AutoSize = true;
            this.lblPathPreview.Location = new System.Drawing.Point(16, 164);
            this.lblPathPreview.Name = "lblPathPreview";
            this.lblPathPreview.Size = new System.Drawing.Size(80, 13);
            this.lblPathPreview.TabIndex = 6;
            this.lblPathPreview.Text = "lblPathPreview:";
            // 
            // tbImagePrefix
            // 
            this.tbImagePrefix.Location = new System.Drawing.Point(133, 123);
            this.tbImagePrefix.Name = "tbImagePrefix";
            this.tbImagePrefix.Size = new System.Drawing.Size(340, 20);
            this.tbImagePrefix.TabIndex = 5;
            this.tbImagePrefix.TextChanged += new EventHandler(this.tbImagePrefix_TextChanged);
            // 
            // lblFilename
            // 
            this.lblFilename.AutoSize = true;
            this.lblFilename.Location = new System.Drawing.Point(16, 127);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(52, 13);
            this.lblFilename.TabIndex = 4;
            this.lblFilename.Text = "Filename:";
            // 
            // tbFolderPath
            // 
            this.tbFolderPath.Location = new System.Drawing.Point(133, 86);
            this.tbFolderPath.Name = "tbFolderPath";
            this.tbFolderPath.Size = new System.Drawing.Size(340, 20);
            this.tbFolderPath.TabIndex = 3;
            this.tbFolderPath.KeyDown += new KeyEventHandler(this.tbFolderPath_KeyDown);
            this.tbFolderPath.Leave += new EventHandler(this.tbFolderPath_Leave);
            // 
            // lblFolderPath
            // 
            this.lblFolderPath.AutoSize = true;
            this.lblFolderPath.Location = new System.Drawing.Point(16, 90);
            this.lblFolderPath.Name = "lblFolderPath";
            this.lblFolderPath.Size = new System.Drawing.Size(64, 13);
            this.lblFolderPath.TabIndex = 2;
            this.lblFolderPath.Text = "Folder Path:";
            // 
            // cbSaveFormat
            // 
            this.cbSaveFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSaveFormat.FormattingEnabled = true;
            this.cbSaveFormat.Location = new System.Drawing.Point(133, 12);
            this.cbSaveFormat.Name = "cbSaveFormat";
            this.cbSaveFormat.Size = new System.Drawing.Size(340, 21);
            this.cbSaveFormat.TabIndex = 1;
            this.cbSaveFormat.SelectedIndexChanged += new EventHandler(this.cbSaveFormat_SelectedIndexChanged);
            // 
            // lblImageSaveFormat
            // 
            this.lblImageSaveFormat.AutoSize = true;
            this.lblImageSaveFormat.Location = new System.Drawing.Point(16, 16);
            this.lblImageSaveFormat.Name = "lblImageSaveFormat";
            this.lblImageSaveFormat.Size = new System.Drawing.Size(67, 13);
            this.lblImageSaveFormat.TabIndex = 0;
            this.lblImageSaveFormat.Text = "Image Save:";
            // 
            // m_postFormConstructionTimer
            // 
            this.m_postFormConstructionTimer.Tick += new EventHandler(this.m_postFormConstructionTimer_Tick);
            // 
            // SaveConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 270);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveConfigurationDialog";
            this.Text = "Save Configuration Tool";
            this.FormClosing += new FormClosingEventHandler(this.QuickSaveConfigurator_FormClosing);
            this.VisibleChanged += new EventHandler(this.QuickSaveConfigurator_VisibleChanged);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
