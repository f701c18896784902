/*
 * Sizes a grid of cells and stretches its parent panel to fit. Start records the parent's height,
 * the grid's cell height and spacing, and this element's preferred height, and setHeight combines
 * those with count to resize the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoriesSprite : MonoBehaviour {

    public GameObject _parent;
    private GameObject resource;
    private float parentOldHeight;
    private float cellHeight;
    private float spacingHeight;
    private float thisOldHeight;
    private int count = 0;
	// Use this for initialization
	void Start () {
        parentOldHeight = _parent.gameObject.GetComponent<RectTransform>().rect.height;
        cellHeight = this.gameObject.GetComponent<GridLayoutGroup>().cellSize.y;
        spacingHeight = this.gameObject.GetComponent<GridLayoutGroup>().spacing.y;
        thisOldHeight = this.gameObject.GetComponent<LayoutElement>().preferredHeight;

        for (int i = 0; i < 5; i++)
        {
            addItem();
        } 
        getData();
	}

    /// <summary> 测试数据库 </summary>
    private void getData()
    {
        // Reads the base_skill row whose id is 1 through Singleton's DBH and logs its info field.
        Base_skill baseSkill = Singleton.Instance.DBH.SelectFirstDB<Base_skill>("base_skill", "id=1", string.Empty);
        Debuger.Log("技能test:"+baseSkill.info);
    }

    private void addItem()
    {
        if (resource == null)
        {
            resource = Resources.Load<GameObject>("prefab/ITEM_BAR");
        }
    }

    private void setHeight()
    {
        float newHeight = 0;
        if (count == 1)
        {
            newHeight = cellHeight;
        }
        else if(count > 1)
        {
            // Height of count rows with spacing only between them: cellHeight 100, spacing 10 and
            // count 3 give 110*3-10 = 320.
            newHeight = (cellHeight + spacingHeight) * count - spacingHeight;
        }

        // When the new height is more than twice the recorded preferred height, the parent grows
        // by the excess over its original height instead of taking newHeight: 320 against 100
        // gives parentOldHeight + 220.
        if (newHeight - thisOldHeight > thisOldHeight)
            newHeight = parentOldHeight + (newHeight - thisOldHeight);

        _parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_parent.gameObject.GetComponent<RectTransform>().rect.width, newHeight);
    }

	void Update () {
	
	}
}
