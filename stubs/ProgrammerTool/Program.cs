// Stand-in for the chips' programmer tool: each chip's state (image, S2 key pair, NVM) is a file per port in ZATS_PROGRAMMER_STATE (else the temp folder).
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

/// <summary>
/// Loads the chip state for the port given after -c, applies each option found in the arguments in
/// a fixed order, and saves the state back even when an option fails, so earlier changes such as an
/// erase are kept. -v and -gbl return before any state is read, and -gbl only copies the hex file
/// to the output path.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        List<string> a = args.ToList();
        string Value(string name, int offset = 1) => a.IndexOf(name) is int i && i >= 0 && i + offset < a.Count ? a[i + offset] : null;
        if (a.Contains("-v"))
        {
            Console.WriteLine("programmer stand-in 1.0");
            return 0;
        }
        if (a.Contains("-gbl"))
        {
            string hex = Value("-gbl"), gbl = Value("-gbl", 2), sign = Value("-sign"), encrypt = Value("-encrypt");
            if (new[] { hex, sign, encrypt }.Any(f => f == null || !File.Exists(f)) || gbl == null)
            {
                return Fail("GBL: a file is missing");
            }
            File.WriteAllBytes(gbl, File.ReadAllBytes(hex));
            return 0;
        }
        string port = Value("-c");
        if (port == null)
        {
            return Fail("no port (-c)");
        }
        Chip chip = Chip.Load(port);
        int ret = Run(a, Value, chip);
        chip.Save(port);
        return ret;
    }

    static int Run(List<string> a, Func<string, int, string> value, Chip chip)
    {
        if (a.Contains("-e"))
        {
            chip.Image = null;
            chip.PrivateKey = null;
            chip.PublicKey = null;
        }
        if (a.Contains("-p"))
        {
            string image = value("-p", 1);
            if (image == null || !File.Exists(image))
            {
                return Fail("image not found: " + image);
            }
            if (a.Contains("-tk"))
            {
                string[] tokens = a.Skip(a.IndexOf("-tk") + 1).TakeWhile(t => !t.StartsWith("-")).ToArray();
                if (tokens.Any(t => !File.Exists(t)))
                {
                    return Fail("token file not found");
                }
                chip.Tokens = tokens;
            }
            chip.Image = Path.GetFullPath(image);
            if (a.Contains("-pks"))
            {
                string[] keys = a.Skip(a.IndexOf("-pks") + 1).TakeWhile(t => !t.StartsWith("-")).ToArray();
                (chip.PrivateKey, chip.PublicKey) = keys.Length == 2 ? (keys[0], keys[1]) : NewKeyPair();
            }
        }
        if (a.Contains("-pe"))
        {
            string nvm = value("-pe", 1);
            if (nvm != "1" && !File.Exists(nvm))
            {
                return Fail("NVM file not found: " + nvm);
            }
            chip.Nvm = nvm == "1" ? null : Convert.ToHexString(File.ReadAllBytes(nvm));
        }
        if (a.Contains("-pr"))
        {
            File.WriteAllText(value("-pr", 1), chip.Nvm ?? "");
        }
        if (a.Contains("-rdsk"))
        {
            // The DSK is the first 16 bytes of the S2 public key.
            if (chip.PublicKey == null)
            {
                return Fail("no S2 key pair");
            }
            Console.WriteLine(chip.PublicKey.Substring(0, 32));
        }
        if (a.Contains("-rprk"))
        {
            if (chip.PrivateKey == null)
            {
                return Fail("no S2 key pair");
            }
            Console.WriteLine(chip.PrivateKey);
        }
        if (a.Contains("-renewdsk"))
        {
            (chip.PrivateKey, chip.PublicKey) = NewKeyPair();
        }
        if (a.Contains("-secinfo"))
        {
            Console.WriteLine($"S2 key pair: {(chip.PublicKey == null ? "absent" : "present")}");
        }
        if (a.Contains("-pm"))
        {
            var en = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Console.WriteLine($"Averaged over {value("-pm", 1)} ms:");
            Console.WriteLine(string.Format(en, "Current [mA]: {0:0.0##}", chip.CurrentMa));
            Console.WriteLine(string.Format(en, "Power [mW]: {0:0.0##}", chip.CurrentMa * chip.VoltageV));
            Console.WriteLine(string.Format(en, "Voltage [V]: {0:0.0##}", chip.VoltageV));
            Console.WriteLine("DONE");
        }
        return 0;
    }

    /// <summary>
    /// A new S2 key pair (X25519), private and public key as hex.
    /// </summary>
    static (string, string) NewKeyPair()
    {
        var privateKey = new X25519PrivateKeyParameters(new SecureRandom());
        return (Convert.ToHexString(privateKey.GetEncoded()), Convert.ToHexString(privateKey.GeneratePublicKey().GetEncoded()));
    }

    static int Fail(string text)
    {
        Console.Error.WriteLine(text);
        return 1;
    }
}
