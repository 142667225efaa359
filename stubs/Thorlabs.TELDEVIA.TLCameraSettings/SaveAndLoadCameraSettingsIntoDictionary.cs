// Replaces SaveAndLoadCameraSettingsIntoDictionary of the camera maker's
// Thorlabs.TELDEVIA.TLCameraSettings library: a camera's parameters to and from a setting
// dictionary, only those the camera supports.
using System;
using System.Linq;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Settings;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.TLCameraSettings
{
    public static class SaveAndLoadCameraSettingsIntoDictionary
    {
        public static ISettingDictionary SaveCameraSettingsIntoDictionary(ITLCamera camera)
        {
            var d = new SettingDictionary();
            var r = camera.ROIAndBin;
            d.SetAsString("Model", camera.Model);
            d.SetAsDecimal("ExposureTime_us", camera.ExposureTime_us);
            d.SetAsDecimal("ROIOriginX_pixels", r.ROIOriginX_pixels);
            d.SetAsDecimal("ROIOriginY_pixels", r.ROIOriginY_pixels);
            d.SetAsDecimal("ROIWidth_pixels", r.ROIWidth_pixels);
            d.SetAsDecimal("ROIHeight_pixels", r.ROIHeight_pixels);
            d.SetAsDecimal("BinX", r.BinX);
            d.SetAsDecimal("BinY", r.BinY);
            d.SetAsDecimal("FramesPerTrigger_zeroForUnlimited", camera.FramesPerTrigger_zeroForUnlimited);
            d.SetAsEnum("OperationMode", camera.OperationMode);
            d.SetAsEnum("TriggerPolarity", camera.TriggerPolarity);
            if (camera.GainRange.Maximum > 0)
            {
                d.SetAsDecimal("Gain", camera.Gain);
            }
            if (camera.BlackLevelRange.Maximum > 0)
            {
                d.SetAsDecimal("BlackLevel", camera.BlackLevel);
            }
            if (camera.GetIsTapsSupported(Taps.Taps2))
            {
                d.SetAsEnum("Taps", camera.Taps);
                d.SetAsBool("IsTapBalanceEnabled", camera.IsTapBalanceEnabled);
            }
            if (Enum.GetValues(typeof(DataRate)).Cast<DataRate>().Any(camera.GetIsDataRateSupported))
            {
                d.SetAsEnum("DataRate", camera.DataRate);
            }
            if (camera.FrameRateControlValueRange_fps.Maximum > 0)
            {
                d.SetAsBool("IsFrameRateControlEnabled", camera.IsFrameRateControlEnabled);
                d.SetAsDecimal("FrameRateControlValue_fps", (decimal)camera.FrameRateControlValue_fps);
            }
            if (camera.HotPixelCorrectionThresholdRange.Maximum > 0)
            {
                d.SetAsBool("IsHotPixelCorrectionEnabled", camera.IsHotPixelCorrectionEnabled);
                d.SetAsDecimal("HotPixelCorrectionThreshold", camera.HotPixelCorrectionThreshold);
            }
            if (camera.IsNIRBoostSupported)
            {
                d.SetAsBool("IsNIRBoostEnabled", camera.IsNIRBoostEnabled);
            }
            if (camera.IsLEDSupported)
            {
                d.SetAsBool("IsLEDOn", camera.IsLEDOn);
            }
            if (camera.IsCoolingSupported && camera.IsCoolingAdjustable)
            {
                d.SetAsBool("IsCoolingEnabled", camera.IsCoolingEnabled);
            }
            return d;
        }

        /// <summary>
        /// Sets the camera from the keys present. Without loadColor, a colour camera keeps its gain
        /// and black level, which its colour processing is balanced for.
        /// </summary>
        public static void LoadCameraSettingsFromDictionary(ITLCamera camera, ISettingDictionary d, bool loadColor)
        {
            bool loadLevels = loadColor || camera.CameraSensorType != CameraSensorType.Bayer;
            camera.ExposureTime_us = (uint)d.GetAsDecimal("ExposureTime_us", camera.ExposureTime_us);
            var r = camera.ROIAndBin;
            r.ROIOriginX_pixels = (uint)d.GetAsDecimal("ROIOriginX_pixels", r.ROIOriginX_pixels);
            r.ROIOriginY_pixels = (uint)d.GetAsDecimal("ROIOriginY_pixels", r.ROIOriginY_pixels);
            r.ROIWidth_pixels = (uint)d.GetAsDecimal("ROIWidth_pixels", r.ROIWidth_pixels);
            r.ROIHeight_pixels = (uint)d.GetAsDecimal("ROIHeight_pixels", r.ROIHeight_pixels);
            r.BinX = (uint)d.GetAsDecimal("BinX", r.BinX);
            r.BinY = (uint)d.GetAsDecimal("BinY", r.BinY);
            camera.ROIAndBin = r;
            camera.FramesPerTrigger_zeroForUnlimited = (uint)d.GetAsDecimal("FramesPerTrigger_zeroForUnlimited", camera.FramesPerTrigger_zeroForUnlimited);
            camera.OperationMode = d.GetAsEnum("OperationMode", camera.OperationMode);
            camera.TriggerPolarity = d.GetAsEnum("TriggerPolarity", camera.TriggerPolarity);
            if (loadLevels && d.ContainsKey("Gain"))
            {
                camera.Gain = (uint)d.GetAsDecimal("Gain", camera.Gain);
            }
            if (loadLevels && d.ContainsKey("BlackLevel"))
            {
                camera.BlackLevel = (uint)d.GetAsDecimal("BlackLevel", camera.BlackLevel);
            }
            if (d.ContainsKey("Taps"))
            {
                camera.Taps = d.GetAsEnum("Taps", camera.Taps);
                camera.IsTapBalanceEnabled = d.GetAsBool("IsTapBalanceEnabled", camera.IsTapBalanceEnabled);
            }
            if (d.ContainsKey("DataRate"))
            {
                camera.DataRate = d.GetAsEnum("DataRate", camera.DataRate);
            }
            if (d.ContainsKey("FrameRateControlValue_fps"))
            {
                camera.FrameRateControlValue_fps = (double)d.GetAsDecimal("FrameRateControlValue_fps", (decimal)camera.FrameRateControlValue_fps);
                camera.IsFrameRateControlEnabled = d.GetAsBool("IsFrameRateControlEnabled", camera.IsFrameRateControlEnabled);
            }
            if (d.ContainsKey("HotPixelCorrectionThreshold"))
            {
                camera.HotPixelCorrectionThreshold = (uint)d.GetAsDecimal("HotPixelCorrectionThreshold", camera.HotPixelCorrectionThreshold);
                camera.IsHotPixelCorrectionEnabled = d.GetAsBool("IsHotPixelCorrectionEnabled", camera.IsHotPixelCorrectionEnabled);
            }
            if (camera.IsNIRBoostSupported)
            {
                camera.IsNIRBoostEnabled = d.GetAsBool("IsNIRBoostEnabled", camera.IsNIRBoostEnabled);
            }
            if (camera.IsLEDSupported)
            {
                camera.IsLEDOn = d.GetAsBool("IsLEDOn", camera.IsLEDOn);
            }
            if (camera.IsCoolingSupported && camera.IsCoolingAdjustable)
            {
                camera.IsCoolingEnabled = d.GetAsBool("IsCoolingEnabled", camera.IsCoolingEnabled);
            }
        }
    }
}
