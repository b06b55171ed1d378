// The start: does the engine's part. It builds the scene as Unity would load it, then runs frames
// until ROFLManager's start-up has run.
using System;
using UnityEngine;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.Utils;

// The scene is loaded inactive, so its fields are set before Awake
GameObject managers = new GameObject("Managers");
managers.SetActive(false);
managers.AddComponent<FileReader>();
managers.AddComponent<LocalizationManager>();
ROFLSettings settings = ScriptableObject.CreateInstance<ROFLSettings>();
managers.AddComponent<ROFLManager>().settings = settings;
managers.AddComponent<AdsManager>();
managers.AddComponent<ServicesManager>();
managers.AddComponent<AudioPlayer>();
managers.SetActive(true);

int frames = 0;
while (frames < 100 && !(AdsManager.instance.initialized && ServicesManager.instance.initialized))
{
    PlayerLoop.RunFrame();
    frames++;
}

Console.WriteLine("Translations ready: " + LocalizationManager.instance.IsReady());
Console.WriteLine(settings.SERVICE_UNAVAILABLE + ": " + LocalizationManager.instance.GetLocalizedValue(settings.SERVICE_UNAVAILABLE));
Console.WriteLine("Ads initialized: " + AdsManager.instance.initialized + ", services initialized: " + ServicesManager.instance.initialized);
Console.WriteLine(ServicesManager.instance.initialized ? "Start-up completed in " + frames + " frames" : "Start-up did not complete");
