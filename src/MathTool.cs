using UnityEngine;

public static class MathTool
{
    /// <summary>
    /// Проверяет, лежит ли вектор в пределах заданной длины
    /// </summary>
    /// <param name="vector">Вектор</param>
    /// <param name="range">Длина</param>
    public static bool IsVectorInRange(Vector3 vector, float range)
    {
        if (vector.sqrMagnitude > range * range)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Проверяет, лежит ли расстояние между точками в пределах заданной длины
    /// </summary>
    /// <param name="pointA">Первая точка</param>
    /// <param name="pointB">Вторая точка</param>
    /// <param name="range">Длина</param>
    public static bool IsDistanceBetweenPointsInRange(Vector3 pointA, Vector3 pointB, float range)
    {
        if ((pointB - pointA).sqrMagnitude > range * range)
        {
            return false;
        }

        return true;
    }
}
