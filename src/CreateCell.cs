/*
 * Lays out a grid of numbered cell copies over a 7.2 by 12.8 area centred on the origin.
 */
using UnityEngine;

public class CreateCell : MonoBehaviour
{
    public GameObject ojb;
    
    void Start()
    {
        Create(11, 6);
    }

    private void Create(int col,int row)
    {
        var x = 7.2f / row;
        var y = 12.8f / col;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                Vector3 pos = Vector3.zero;
                // Centres each cell in its slot: with 6 rows, x is 1.2, so i=0 gives -3.0.
                pos.x = -3.6f + x * (2 * i + 1) / 2;
                pos.y = -6.4f + y * (2 * j + 1) / 2;
                var tmp = Instantiate(ojb, pos, Quaternion.identity);
                tmp.transform.GetChild(0).GetComponent<TextMesh>().text = (i + row * j).ToString();
            }
        }
    }
}
