using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        foreach (var (field, value) in Initial)
            field.SetValue(null, value is IList && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
    }

    // The scripts' static fields as the program starts with them; lists start empty again.
    static readonly List<(FieldInfo, object)> Initial = typeof(SoundPack).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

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
