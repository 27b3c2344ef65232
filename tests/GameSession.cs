using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Starts the game through the host as a new process would: each start loads the host, the game
/// and the engine stand-in afresh, so every static starts over; the save folder is the test's own.
/// </summary>
public class GameSession
{
    private class GameContext : AssemblyLoadContext
    {
        public GameContext() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Host" || name.Name == "Assembly-CSharp" || name.Name == "UnityEngine" ? LoadFromAssemblyPath(path) : null;
        }
    }

    public readonly string Dir = Directory.CreateTempSubdirectory("game").FullName;
    private GameContext m_context;
    private bool m_started;

    public string SavePath
    {
        get { return Path.Combine(Dir, "SaveRes", "PlayerData.json"); }
    }

    /// <summary>
    /// Starts the game anew and runs the commands; the output is what the console printed.
    /// </summary>
    public string Start(params string[] commands)
    {
        m_context = new GameContext();
        m_started = false;
        return Run(commands);
    }

    /// <summary>
    /// Goes on with more commands in the running game.
    /// </summary>
    public string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        StringReader input = new StringReader(string.Join("\n", commands));
        if (m_started)
        {
            Type("UnityStub.Engine").GetMethod("RunConsole").Invoke(null, new object[] { input, output });
        }
        else
        {
            m_started = true;
            Type("Program").GetMethod("Run").Invoke(null, new object[] { Dir, input, output });
        }
        return output.ToString();
    }

    /// <summary>
    /// What each run of a command printed, up to the next command; [0] is empty.
    /// </summary>
    public static string[] Blocks(string output, string command)
    {
        System.Collections.Generic.List<string> blocks = new System.Collections.Generic.List<string> { "" };
        foreach (string block in ("\n" + output).Split("\n> "))
        {
            if (block.StartsWith(command + "\n") || block == command)
            {
                blocks.Add(block.Substring(command.Length));
            }
        }
        return blocks.ToArray();
    }

    /// <summary>
    /// What the last run of a command printed.
    /// </summary>
    public static string Last(string output, string command)
    {
        string[] blocks = Blocks(output, command);
        return blocks[blocks.Length - 1];
    }

    public Type Type(string name)
    {
        foreach (string assembly in new[] { "Host", "Assembly-CSharp", "UnityEngine" })
        {
            Type t = m_context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
            if (t != null)
            {
                return t;
            }
        }
        throw new ArgumentException(name);
    }

    /// <summary>
    /// A static property or field of the running game, e.g. ("PlayerData", "Instance").
    /// </summary>
    public dynamic Get(string type, string member)
    {
        Type t = Type(type);
        PropertyInfo p = t.GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
        return p != null ? p.GetValue(null) : t.GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
    }

    public dynamic Data
    {
        get { return Get("PlayerData", "Instance"); }
    }

    /// <summary>
    /// Writes the save a later start reads: the defaults of a first start, changed by edit.
    /// </summary>
    public void Seed(Action<dynamic> edit)
    {
        m_context = new GameContext();
        Type("UnityEngine.Application").GetField("dataPath").SetValue(null, Dir + "/Assets");
        dynamic data = Data;
        data.Load();
        data.InitLockList();
        edit(data);
        data.Save();
    }
}
