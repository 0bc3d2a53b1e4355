using UnityEngine;

public class CanvasBillboard : MonoBehaviour {
    public bool
        useCustomTransform = false;

    public Transform
        customTransform;

    [Space]
    public Transform
        lookTransform;

    [Space]
    public bool
        freezeX;
    public bool
        freezeY,
        freezeZ;

    RectTransform
        selfTransform;

    Transform
        mainTransform;

	void Awake() {
        selfTransform = GetComponent<RectTransform>();
        mainTransform = useCustomTransform ? customTransform : transform;
    }

	/// <summary>
	/// Unlike BillboardObject there is no null check on lookTransform.
	/// </summary>
	void Update() {
        Vector3 _direction = lookTransform.position - mainTransform.position;
        Quaternion _lookRotation = Quaternion.LookRotation(_direction);
        // Генерируем луч в нужном направлении, для вспомогательной визуализации
        Debug.DrawRay(mainTransform.position, _direction, Color.red);
        // Совершаем поворот  трансформа объекта в сторону взгляда
        selfTransform.localRotation = _lookRotation;
    }
}
