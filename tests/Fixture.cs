using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, fresh script statics, fresh service stand-ins and an
// empty persistent data folder.
public abstract class Fixture : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "djmixer-tests-" + Guid.NewGuid().ToString("N"));

    protected Fixture()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Engine.Reset();
        foreach (Type type in typeof(SoundPack).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !type.IsGenericTypeDefinition)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    // Loads a scene of the host as the program does and settles it.
    protected static void Load(int scene)
    {
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Step();
    }

    // Types commands as a user would, through the host's interpreter.
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static T Get<T>(string path) => Commands.Resolve(path).GetComponent<T>();

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
