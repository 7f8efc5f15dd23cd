using UnityEngine;

// Movimento lateral do obstáculo, de uma lateral do corredor até a outra e de volta
public class HorizontalMovement : MonoBehaviour
{
    // Velocidade do movimento e limites das laterais do corredor (AddComponent não define valores)
    public float speed = 4f, minX = -3f, maxX = 3f;

    // A cada frame move o objeto no eixo x e, ao chegar em uma lateral, inverte a direção
    void Update()
    {
        Vector3 position = transform.position;
        position.x += speed * Time.deltaTime;
        if(position.x > maxX || position.x < minX)
        {
            // Volta para dentro do corredor antes de inverter
            position.x = position.x > maxX ? maxX : minX;
            speed = -speed;
        }
        transform.position = position;
    }
}
