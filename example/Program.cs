/*
 * Builds a scene with a player, three colour materials, blank templates and a Spawner on three
 * spawn points, then calls Spawn() once and steps the engine in 0.02s frames until the given
 * seconds (default 10). Each frame prints only objects that did not exist before, and at the end
 * the x of every moving obstacle is printed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Faz o papel do Unity e da cena: monta a cena, chama Spawn() e roda o motor pelos segundos dados
public static class Program
{
    // Cena: jogador, prefabs, três cores, três spawn points no corredor e o Spawner com seus valores
    public static Spawner LoadScene()
    {
        // Clears the scene list, pending Invokes and the clock, so every call starts at time zero
        // with nothing left over.
        Engine.Reset();
        Material[] colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) }
            .Select(color => new Material { color = color }).ToArray();
        Material blank = new Material();
        // The player shares the first colour's Material object and carries the tag that the tests
        // look up.
        WithRenderer("player", colors[0]).tag = "Player";
        Spawner spawner = new GameObject("spawner").AddComponent<Spawner>();
        spawner.obstacle = WithRenderer("obstacle", blank);
        spawner.colorChanger = WithRenderer("colorChanger", blank);
        spawner.token = WithRenderer("token", blank);
        spawner.matColors = colors;
        spawner.spawnPoints = new Transform[3];
        for(int i = 0; i < 3; i++)
        {
            spawner.spawnPoints[i] = new GameObject("spawnPoint").transform;
            // x = 2i - 2 gives -2, 0 and 2, all at z 20.
            spawner.spawnPoints[i].position = new Vector3(2 * i - 2, 0, 20);
        }
        spawner.minFrequency = 2;
        spawner.maxFrequency = 5;
        spawner.tokenSpawnFrequency = 4;
        spawner.timeBetweenSpawns = 1f;
        spawner.spawnTimeReduce = 0.05f;
        spawner.minSpawnTime = 0.5f;
        return spawner;
    }

    static GameObject WithRenderer(string name, Material material)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<Renderer>().sharedMaterial = material;
        return gameObject;
    }

    public static void Main(string[] args)
    {
        // Invariant culture makes the seconds argument parse with a dot and makes the output print
        // with one.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 10f;
        Spawner spawner = LoadScene();
        HashSet<GameObject> seen = new(Object.FindObjectsOfType<GameObject>());
        spawner.Spawn();
        // A cada frame mostra os objetos que acabaram de surgir
        for(;; Engine.Run(0.02f))
        {
            // HashSet.Add returns true only for unseen objects, so this filter both picks and
            // records new objects; the first pass runs before any frame and shows what Spawn()
            // created at once.
            foreach(GameObject spawned in Object.FindObjectsOfType<GameObject>().Where(seen.Add))
                System.Console.WriteLine($"{Time.time,6:0.00}s {spawned.name,-12} x={spawned.transform.position.x,5:0.00} "
                    + $"{spawned.GetComponent<Renderer>().sharedMaterial.color}" + (spawned.GetComponent<HorizontalMovement>() != null ? " moving" : ""));
            if(Time.time >= seconds)
                break;
        }
        foreach(HorizontalMovement moving in Object.FindObjectsOfType<HorizontalMovement>())
            System.Console.WriteLine($"{Time.time,6:0.00}s moving obstacle now at x={moving.transform.position.x:0.00}");
    }
}
