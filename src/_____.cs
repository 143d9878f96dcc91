/*
 * Sets 获取值 to multiply every value in 值组, starting from 1, so an empty group yields 1, and entries
 * 1.2 and 0.5 give 0.6.
 */
using System.Collections.Generic;
public class 乘法修改器 : 修改器<float , float>
{
    public 乘法修改器()
    {
        this.获取值 = () =>
            {
                float 值 = 1;
                foreach (KeyValuePair<string, float> 键值对 in this.值组)
                {
                    值 *= 键值对.Value;
                }
                return 值;
            };
    }
}
