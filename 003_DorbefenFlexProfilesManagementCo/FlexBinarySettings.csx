// Writes FlexBinarySettings.bin, the built-in settings beside the console, with the console's own Writer.
// Run from this folder after a build: csharp -r:bin/Debug/net48/Dorbefen.FlexProfiles.ManagementConsole.exe FlexBinarySettings.csx
// Each setting: title, description, then sections (header word, entries, end), then an end word; an end word closes the list.
using System.IO;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;

var settings = new[]
{
    new { Title = @"Templates\Microsoft Office 2016/2019/365\Microsoft Word", Description = "Microsoft Word",
          Registry = @"HKCU\Software\Microsoft\Office\16.0\Word", Folder = @"<AppData>\Microsoft\Word" },
    new { Title = @"Templates\Microsoft Office 2016/2019/365\Microsoft Excel", Description = "Microsoft Excel",
          Registry = @"HKCU\Software\Microsoft\Office\16.0\Excel", Folder = @"<AppData>\Microsoft\Excel" },
};
using (var file = File.Create("FlexBinarySettings.bin"))
using (var writer = new Writer(file))
{
    foreach (var setting in settings)
    {
        writer.Write(setting.Title);
        writer.Write(setting.Description);
        writer.Write(new byte[] { 5, 0 });     // IncludeRegistryTrees
        writer.Write(setting.Registry);
        writer.WriteEnd();
        writer.Write(new byte[] { 1, 0 });     // IncludeFolderTrees
        writer.Write(setting.Folder);
        writer.WriteEnd();
        writer.WriteEnd();
    }
    writer.WriteEnd();
}
