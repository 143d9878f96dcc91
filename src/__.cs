using UnityEngine;

public class 行为
{
    public static void 逃跑(GameObject 对象)
    {

    }
}
