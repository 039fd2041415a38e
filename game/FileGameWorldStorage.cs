/*
 * Stores game-world documents as local files in one directory, where each data path becomes a .txt
 * file under it. Writes pretty-print the JSON and are skipped entirely when disableSave is set,
 * while reads use the same path mapping. Every operation runs synchronously and returns an
 * already-settled promise. Time and account details are produced locally.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RSG;
using System.IO;

public class FileGameWorldStorage : IGameWorldStorage {

    string directory;
    bool disableSave;

    const string extension = ".txt" ;
    public FileGameWorldStorage(string dir, bool disableSave)
    {
        this.directory = dir;
        this.disableSave = disableSave;
    }

    public bool IsAvailable
    {
        get
        {
            return Directory.Exists(directory);
        }
    }

    public IPromise<bool> PushDataToPath(string dataPath, string jsonData)
    {
        // Pretty-printing runs even when saving is disabled, because the check happens later, in
        // SaveGenericDataInner.
        jsonData = jsonData.MakeJsonPretty();

        SaveGenericDataInner(dataPath, jsonData);

        return Promise<bool>.Resolved(true);
    }

    public IPromise<bool> PushDataList(string jsonData)
    {
        // Each StashEntry carries its own path and saveData, and each entry is pushed separately.
        var saveList = LitJson.JsonMapper.ToObject<List<BrasarixWorldPersistence.StashEntry>>(jsonData);
        foreach (var stash in saveList)
        {
            PushDataToPath(stash.path, stash.saveData);
        }

        return Promise<bool>.Resolved(true);
    }

    public IPromise<double> FetchServerUtcMilliseconds()
    {
        return new Promise<double>((resolve, reject) =>
            {

                // Uses the local DateTime.Now converted by TimeUtil, times 1000 to give
                // milliseconds.
                var serverTime = TimeUtil.DateTimeToUnixSeconds(DateTime.Now) * 1000.0;

                resolve(serverTime);
            }
        );
    }

    void SaveGenericDataInner(string dataPath, string jsonData)
    {
        if (disableSave)
        {
            return;
        }

        dataPath = GetFileName(dataPath);

        File.WriteAllText(dataPath, jsonData);
    }
   
    string GetFileName(string dataPath)
    {
        string directoryPath = directory;
        // Also runs on reads, so loading creates the directory if it is absent.
        Directory.CreateDirectory(directoryPath);
        dataPath = Path.Combine(directoryPath, dataPath);
        // Replaces any existing extension: "save.json" becomes "save.txt", and "world" becomes
        // "world.txt".
        dataPath = Path.ChangeExtension(dataPath, extension);

        return dataPath;
    }

    public IPromise<string> FetchDocumentAtPath(string dataPath)
    {
        return new Promise<string>((resolve, reject) => 
        {
            resolve(LoadData(dataPath));
        });
    }

    string LoadData(string dataPath)
    {
        dataPath = GetFileName(dataPath);
        return File.ReadAllText(dataPath);
    }

    public IPromise<AccountDetails> FetchAccountDetails()
    {
        return new Promise<AccountDetails>((resolve, reject) =>
            {
            // Resolves with the fixed AccountDetails.FakeCharlottetown value.
            resolve(AccountDetails.FakeCharlottetown);
            });
    }
}
