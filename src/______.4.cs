/*
 * Sets 获取值 to return true when any value in 值组 is true; an empty group yields false.
 */
using System.Collections.Generic;
public class 逻辑或修改器 : 修改器<bool , bool>
{
    public 逻辑或修改器()
    {
        this.获取值 = () =>
            {
                bool 值 = false;
                foreach (KeyValuePair<string , bool> 键值对 in 值组)
                {
                    值 = 值 || 键值对.Value;
                }
                return 值;
            };
    }
}
