using UnityEngine;

//>***********************************
/// <summary>
/// класс, отвечающий за включение/выключение аварийки по треггеру
/// навешиваем на объект с треггером и коллайдером (коллайдер - trigger, потому что компонент trigger уже не обязателен)
/// созадем или используем слои
/// ставим коллайдер на нужный слой нашим рейкастам
/// в компоненте задаем нашу маску
/// в ывпадающем списке выбираем левая или правая аварийка
/// в сцене задаем ГО с аварийкой нужное значение
/// желательно так же задать локальную ротауию для объекта (0,0,0) 
/// </summary>
//>***********************************
public class BlinkerEnabler : MonoBehaviour {
    /// <summary>
    /// слои
    /// </summary>
    public LayerMask
        collisionMask;

    /// <summary>
    /// тип
    /// </summary>
    public BlinkerDirection
        direction;

    #region UorX Runners

    void OnTriggerEnter(Collider c) {
        // Layer test: OR-ing the collider's layer bit into the mask leaves it unchanged only when
        // that bit is already set, e.g. layer 8 passes a mask containing 256.
        if ((int)collisionMask == ((int)collisionMask | (1 << c.gameObject.layer))) {
            // only on collider enter of player collider
            c.gameObject.GetComponentInParent<RCC_CarControllerV3>().indicatorsOn = direction == BlinkerDirection.LEFT ? RCC_CarControllerV3.IndicatorsOn.Left : RCC_CarControllerV3.IndicatorsOn.Right;
        }
    }

    /// <summary>
    /// Exit always switches indicators off, whatever direction enter set, so overlapping triggers
    /// end with indicators off once either is left.
    /// </summary>
    void OnTriggerExit(Collider c) {
        if ((int)collisionMask == ((int)collisionMask | (1 << c.gameObject.layer))) {
            // only on collider exit of player collider
            c.gameObject.GetComponentInParent<RCC_CarControllerV3>().indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
        }
    }

    #endregion
}
