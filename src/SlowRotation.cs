using UnityEngine;

/// <summary>
/// Вращает объект медленно вокруг оси Y.
/// </summary>

public class SlowRotation : MonoBehaviour {

    /// <summary>
    /// Скорость вращения в градусах за секунду.
    /// </summary>

    private const float speed = 30f;

    private float x;
    private float z;

    /// <summary>
    /// Запоминаем углы наклона вращаемого объекта, чтобы их случайно не изменить.
    /// </summary>

    void Start() {

        // Read once, because euler angles read back from a quaternion can come out as a different
        // but equivalent triple.
        x = transform.localRotation.eulerAngles.x;
        z = transform.localRotation.eulerAngles.z;
    }

    void Update() {

        // Rebuilds the rotation from the stored x and z so only yaw advances. For example, 30°/s
        // at 60 fps gives 0.5° per frame. Tilt changed after Start is overwritten.
        transform.localRotation = Quaternion.Euler(x, transform.localRotation.eulerAngles.y + speed * Time.deltaTime, z);
    }


}
