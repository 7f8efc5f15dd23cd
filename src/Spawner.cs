using UnityEngine;

// Responsável naturalmente por spawnar inimigos e token de ponto extra
public class Spawner : MonoBehaviour
{
    // Objetos dos obstáculos, do power-up de trocar de cor e do token de ponto extra
    public GameObject obstacle, colorChanger, token;
    // Array dos materiais das cores
    public Material[] matColors;
    // Array das posições em que os obstáculos podem nascer (fica nas laterais do corredor)
    public Transform[] spawnPoints;
    // Valores mínimo e máximo de quantos spawns seguidos usam o mesmo tipo de spawn
    public int minFrequency, maxFrequency;
    // Raridade de surgir um token na tela (1/tokenSpawnFrequency)
    public int tokenSpawnFrequency;
    // Tempo entre spawns (diminui spawnTimeReduce a cada spawn, sem passar de minSpawnTime)
    public float timeBetweenSpawns, spawnTimeReduce, minSpawnTime;
    // Variáveis que serão definidas randomicamente, responsáveis pelos nascimentos dos inimigos
    private int spawnType, previousSpawnType = -1, frequency;
    private int mat1, mat2, mat3, randomPoint, randomPoint2;
    private GameObject actObstacle;

    // Método que inicia uma roda do jogo de ataques, dependendo do tempo entre spawns
    public void Spawn()
    {
        // Chance de spawnar um token depois de metade do tempo entre spawns
        if (Random.Range(0, tokenSpawnFrequency) == 0)
            Invoke("SpawnToken", timeBetweenSpawns/2);

        // Quando frequency zerar, surgirá outro tipo de spawn
        if(frequency <= 0)
        {
            // Dowhile para não surgir o mesmo spawn várias vezes em sequência
            do
            {
                // The integer Random.Range excludes the upper bound, giving 0 to 3.
                spawnType = Random.Range(0, 4);
            } while(spawnType == previousSpawnType);
            previousSpawnType = spawnType;
            // Frequência relativamente aleatória
            frequency = Random.Range(minFrequency, maxFrequency + 1);
        }

        // Método de spawn escolhido
        if(spawnType == 0)
            Spawn0();
        else if(spawnType == 1)
            Spawn1();
        else if(spawnType == 2)
            Spawn2();
        else
            SpawnColorChanger();

        // Variáveis de controle do método de spawn
        frequency--;
        if(timeBetweenSpawns - spawnTimeReduce >= minSpawnTime)
            timeBetweenSpawns -= spawnTimeReduce;
        else
            timeBetweenSpawns = minSpawnTime;

        // Fica repetindo o spawn após o certo tempo entre spawns
        Invoke("Spawn", timeBetweenSpawns);
    }

    // Instancia o ponto extra na cena
    public void SpawnToken()
    {
        Instantiate(token, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
    }

    // Spawn obrigatório em três cores de barreiras, uma em cada spawnpoint
    public void Spawn0()
    {
        // Mat1 é o random inicial desse spawn
        mat1 = Random.Range(0, matColors.Length);
        // Dá spawn no primeiro e muda a cor para a do mat1
        actObstacle = Instantiate(obstacle, spawnPoints[0].transform.position, Quaternion.identity);
        // Renderer.material gives this obstacle its own material copy, so colouring it leaves the
        // shared asset unchanged.
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat1].color;
        // Dowhile só para garantir que não de spawn em dois lugares com mesma cor
        do
        {
            mat2 = Random.Range(0, matColors.Length);
        } while (mat2 == mat1);
        // Dá spawn no segundo e muda a cor para a do mat2
        actObstacle = Instantiate(obstacle, spawnPoints[1].transform.position, Quaternion.identity);    
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat2].color;
        // Spawn0 needs at least three materials and three spawn points for these loops to end.
        do
        {
            mat3 = Random.Range(0, matColors.Length);
        } while (mat3 == mat1 || mat3 == mat2);
        // Dá spawn no terceiro e muda a cor para a do mat3
        actObstacle = Instantiate(obstacle, spawnPoints[2].transform.position, Quaternion.identity);
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat3].color;
    }

    // Spawn de um obstáculo em movimento de uma cor aleatória em um spawn point aleatório
    public void Spawn1()
    {
        mat1 = Random.Range(0, matColors.Length);
        // randomPoint será o local onde o (único) obstáculo será gerado
        randomPoint = Random.Range(0, spawnPoints.Length);
        actObstacle = Instantiate(obstacle, spawnPoints[randomPoint].transform.position, Quaternion.identity);
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat1].color;
        // Adiciona o script de movimento lateral ao objeto atual
        actObstacle.AddComponent<HorizontalMovement>();
    }

    // Spawn de dois obstáculos de cores aleatórias em dois spawn points aleatórios diferentes
    public void Spawn2()
    {
        mat1 = Random.Range(0, matColors.Length);
        randomPoint = Random.Range(0, spawnPoints.Length);
        actObstacle = Instantiate(obstacle, spawnPoints[randomPoint].transform.position, Quaternion.identity);
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat1].color;
        // This needs at least two materials and two spawn points, since both values are redrawn
        // together until each one differs.
        do
        {
            // Do while garante que as cores e os pontos sejam diferentes (nasçam dois obstáculos na cena)
            mat2 = Random.Range(0, matColors.Length);
            randomPoint2 = Random.Range(0, spawnPoints.Length);
        } while (mat2 == mat1 || randomPoint2 == randomPoint);
        actObstacle = Instantiate(obstacle, spawnPoints[randomPoint2].transform.position, Quaternion.identity);
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat2].color;
    }

    // Spawn do power-up de mudar cor, com uma cor diferente da atualmente adquirida pelo jogador
    public void SpawnColorChanger()
    {
        do
        {
            mat1 = Random.Range(0, matColors.Length);
        } while(matColors[mat1].color == GameObject.FindGameObjectWithTag("Player").GetComponent<Renderer>().material.color);
        actObstacle = Instantiate(colorChanger, spawnPoints[0].transform.position, Quaternion.identity);
        actObstacle.GetComponent<Renderer>().material.color = matColors[mat1].color;
        // Spawn decrements this to -1 right after, so the next call picks a new type and this
        // pick-up never runs twice in a row.
        frequency = 0;
    }

}
