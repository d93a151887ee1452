using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    [Fact]
    public void SaveThenReadGivesTheDataBackAndAMissingFileGivesTheDefault()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var data = new List<SaveInfor> { new SaveInfor(101, "oldMan", "1.0000, 2.0000, 0.0000", 0.5f) };

        ReadWriteFile.Save(data, "progress");
        var back = ReadWriteFile.Read<List<SaveInfor>>("progress");

        Assert.Equal(101, back[0].Id);
        Assert.Equal("1.0000, 2.0000, 0.0000", back[0].ToDo);
        Assert.Equal(0.5f, back[0].speedrun);
        Assert.Null(ReadWriteFile.Read<List<SaveInfor>>("missing"));
    }
}
