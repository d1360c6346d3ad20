using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFileTests
{
    [Fact]
    public void SavedRunIsLoadedBackAsBestsAndTotals()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Application.persistentDataPath + "/gameData.dat", "{}");
        gameManager.instance.LoadData();
        gameManager.instance.AddPoints(30);
        gameManager.instance.AddDistance(120);
        gameManager.instance.SaveData();

        gameManager.instance.LoadData();

        Assert.Equal(30, gameManager.instance.bestPoints);
        Assert.Equal(120, gameManager.instance.totalDistance);
    }
}
