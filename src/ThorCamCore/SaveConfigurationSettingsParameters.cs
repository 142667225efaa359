using Thorlabs.TELDEVIA.CoreInterfaces;

// The save configuration kept in the settings file: snapshot and recording formats, folder, file
// name and the save options.
namespace Thorlabs.TELDEVIA.ThorCamCore
{
    public class SaveConfigurationSettingsParameters
    {
        private const string ImageSaveTypeKey = "ImageSaveType";
        private const string TimedSeriesAndRecordTypeKey = "TimedSeriesAndRecordType";
        private const string FolderPathKey = "FolderPath";
        private const string FilenameKey = "Filename";
        private const string SaveAnnotationsEnableKey = "SaveAnnotationsEnable";
        private const string QuickSaveEnableKey = "QuickSaveEnable";
        private const string DisableLiveViewEnableKey = "DisableLiveViewEnable";

        public SaveConfigurationSettingsParameters(string imageSaveType, string timedSeriesAndRecordType, string folderPath, string filename,
            bool saveAnnotationsEnable, bool quickSaveEnable, bool disableLiveViewEnable)
        {
            ImageSaveType = imageSaveType;
            TimedSeriesAndRecordType = timedSeriesAndRecordType;
            FolderPath = folderPath;
            Filename = filename;
            SaveAnnotationsEnable = saveAnnotationsEnable;
            QuickSaveEnable = quickSaveEnable;
            DisableLiveViewEnable = disableLiveViewEnable;
        }

        public string ImageSaveType { get; }

        public string TimedSeriesAndRecordType { get; }

        public string FolderPath { get; }

        public string Filename { get; }

        public bool SaveAnnotationsEnable { get; }

        public bool QuickSaveEnable { get; }

        public bool DisableLiveViewEnable { get; }

        /// <summary>Reads the values; missing ones take their defaults (empty, file name "Image").</summary>
        public static SaveConfigurationSettingsParameters FromSettingsDictionary(ISettingDictionary settings)
        {
            return new SaveConfigurationSettingsParameters(
                settings.GetAsString(ImageSaveTypeKey, string.Empty),
                settings.GetAsString(TimedSeriesAndRecordTypeKey, string.Empty),
                settings.GetAsString(FolderPathKey, string.Empty),
                settings.GetAsString(FilenameKey, "Image"),
                settings.GetAsBool(SaveAnnotationsEnableKey, false),
                settings.GetAsBool(QuickSaveEnableKey, false),
                settings.GetAsBool(DisableLiveViewEnableKey, false));
        }

        public void SetInSettingDictionary(ISettingDictionary settings)
        {
            settings.SetAsString(ImageSaveTypeKey, ImageSaveType);
            settings.SetAsString(TimedSeriesAndRecordTypeKey, TimedSeriesAndRecordType);
            settings.SetAsString(FolderPathKey, FolderPath);
            settings.SetAsString(FilenameKey, Filename);
            settings.SetAsBool(SaveAnnotationsEnableKey, SaveAnnotationsEnable);
            settings.SetAsBool(QuickSaveEnableKey, QuickSaveEnable);
            settings.SetAsBool(DisableLiveViewEnableKey, DisableLiveViewEnable);
        }
    }
}
