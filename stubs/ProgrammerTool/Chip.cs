// Stand-in for a chip's state as the programmer tool and the chip's programming interface see it: a file per port in ZATS_PROGRAMMER_STATE (else the temp folder).
using System.Text.Json;

public class Chip
{
    public string Image { get; set; }
    public string[] Tokens { get; set; }
    public string PrivateKey { get; set; }
    public string PublicKey { get; set; }
    public string Nvm { get; set; }
    /// <summary>
    /// The signature bytes the programming interface answers (hex, e.g. 7F1F04..; absent: a plain acknowledgement).
    /// </summary>
    public string Signature { get; set; }
    /// <summary>
    /// The home id stored through the programming interface (hex).
    /// </summary>
    public string HomeId { get; set; }
    /// <summary>
    /// What the chip draws, as its meter reads it (the chip's state file holds it; absent: the chip draws nothing).
    /// </summary>
    public double CurrentMa { get; set; }
    public double VoltageV { get; set; }

    public static string StateFile(string port)
    {
        string folder = Environment.GetEnvironmentVariable("ZATS_PROGRAMMER_STATE") ?? Path.Combine(Path.GetTempPath(), "zats-programmer");
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, string.Concat(port.Select(ch => char.IsLetterOrDigit(ch) ? ch : '_')) + ".json");
    }

    public static Chip Load(string port)
    {
        string stateFile = StateFile(port);
        return File.Exists(stateFile) ? JsonSerializer.Deserialize<Chip>(File.ReadAllText(stateFile)) : new Chip();
    }

    public void Save(string port)
    {
        File.WriteAllText(StateFile(port), JsonSerializer.Serialize(this));
    }
}
