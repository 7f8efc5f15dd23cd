/*
 * Each test loads a fresh scene, calls one Spawner method or runs frames, and inspects the objects
 * created since loading. Spawned() diffs the scene against the snapshot taken after LoadScene().
 * Timing tests bracket expected spawn times with short Engine.Run calls that round to whole 0.02s
 * frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share the engine stand-in's static state and must not run in parallel
public class SpawnerTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so this initialiser reloads and resets the scene
    /// before the snapshot below is taken.
    /// </summary>
    readonly Spawner spawner = Program.LoadScene();
    readonly GameObject[] before = Object.FindObjectsOfType<GameObject>();

    GameObject[] Spawned() => Object.FindObjectsOfType<GameObject>().Except(before).ToArray();

    Vector3[] Points() => spawner.spawnPoints.Select(point => point.position).ToArray();

    /// <summary>
    /// On first read, material moves the renderer onto its own Material copy while it still points
    /// at a shared one, and later reads return that copy's colour.
    /// </summary>
    static Color ColorOf(GameObject gameObject) => gameObject.GetComponent<Renderer>().material.color;

    [Fact]
    public void Spawn0PutsThreeColoursOnTheThreePointsAndLeavesTheMaterialsAlone()
    {
        Color[] colors = spawner.matColors.Select(m => m.color).ToArray();
        Color prefabColor = spawner.obstacle.GetComponent<Renderer>().sharedMaterial.color;
        spawner.Spawn0();
        GameObject[] barriers = Spawned();
        // Sequence equality is ordered, so the barriers must come in spawn-point order: x -2, 0,
        // 2.
        Assert.Equal(Points(), barriers.Select(b => b.transform.position));
        Assert.Equal(3, barriers.Select(ColorOf).Distinct().Count());
        Assert.Equal(colors, spawner.matColors.Select(m => m.color));
        // Instantiate clones components memberwise, so clones start on the prefab's
        // sharedMaterial, and a colour written there would show here.
        Assert.Equal(prefabColor, spawner.obstacle.GetComponent<Renderer>().sharedMaterial.color);
    }

    [Fact]
    public void Spawn1AddsAnObstacleThatCrossesTheCorridorBackAndForth()
    {
        spawner.Spawn1();
        GameObject moving = Assert.Single(Spawned());
        Assert.Contains(moving.transform.position, Points());
        Assert.Contains(ColorOf(moving), spawner.matColors.Select(m => m.color));
        HorizontalMovement movement = moving.GetComponent<HorizontalMovement>();
        Assert.NotNull(movement);
        bool right = false, left = false;
        // 150 frames make 3s; at the default speed of 4, a spawn point is at most 5 units from a
        // side, so a turn must happen.
        for(int frame = 0; frame < 150; frame++)
        {
            float x = moving.transform.position.x;
            Engine.Run(0.02f);
            right |= moving.transform.position.x > x;
            left |= moving.transform.position.x < x;
            Assert.InRange(moving.transform.position.x, movement.minX, movement.maxX);
        }
        Assert.True(right && left);
    }

    [Fact]
    public void Spawn2PutsTwoColoursOnTwoPoints()
    {
        spawner.Spawn2();
        GameObject[] obstacles = Spawned();
        Assert.Equal(2, obstacles.Length);
        Assert.All(obstacles, o => Assert.Contains(o.transform.position, Points()));
        Assert.NotEqual(obstacles[0].transform.position, obstacles[1].transform.position);
        Assert.NotEqual(ColorOf(obstacles[0]), ColorOf(obstacles[1]));
    }

    [Fact]
    public void SpawnColorChangerTakesAColourOtherThanThePlayers()
    {
        spawner.SpawnColorChanger();
        GameObject changer = Assert.Single(Spawned());
        Assert.Equal("colorChanger", changer.name);
        Assert.Equal(Points()[0], changer.transform.position);
        Assert.NotEqual(ColorOf(GameObject.FindGameObjectWithTag("Player")), ColorOf(changer));
    }

    [Fact]
    public void TokenComesHalfAPauseLater()
    {
        spawner.tokenSpawnFrequency = 1;
        spawner.Spawn();
        // Spawn() has already run, so the window uses the pause it left; Engine.Run rounds to
        // whole frames, and 0.08s is four.
        Engine.Run(spawner.timeBetweenSpawns / 2 - 0.04f);
        Assert.DoesNotContain(Spawned(), o => o.name == "token");
        Engine.Run(0.08f);
        GameObject token = Assert.Single(Spawned(), o => o.name == "token");
        Assert.Contains(token.transform.position, Points());
    }

    [Fact]
    public void RoundsComeFasterDownToTheFloorAndKeepGoing()
    {
        spawner.tokenSpawnFrequency = int.MaxValue;
        spawner.timeBetweenSpawns = 1f;
        spawner.spawnTimeReduce = 0.3f;
        spawner.minSpawnTime = 0.5f;
        spawner.Spawn();
        Assert.Equal(0.7f, spawner.timeBetweenSpawns, 3);
        // Rounds due at 0.7 and 1.2: nothing new just before, something new just after
        foreach(float wait in new[] { 0.66f, 0.42f })
        {
            int count = Spawned().Length;
            // 0.66s runs to 0.66 and then to 0.74; on the second pass 0.42s reaches 1.16 and then
            // 1.24, bracketing each due time by 0.04s.
            Engine.Run(wait);
            Assert.Equal(count, Spawned().Length);
            Engine.Run(0.08f);
            Assert.True(Spawned().Length > count);
            // 0.7 minus 0.3 would be 0.4, so the pause is expected to stop at the 0.5 floor, which
            // puts the second round at 1.2.
            Assert.Equal(0.5f, spawner.timeBetweenSpawns, 3);
        }
    }
}
