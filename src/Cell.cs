/*
 * A numbered brick that balls wear down: each Hit lowers its count, refreshes the number text and
 * picks a sprite tier, and at zero or below it hides, may clear its row or column, and announces
 * DeleteCell. Removal waits for the turn cycle on the shared event manager. Hits add to hitCount,
 * and InGame_Start_Turn commits them and destroys bricks left at zero. ResetLastTurn adds hitCount
 * back and revives the brick, undoing the last turn. SetHitableType, SetProperty and SetMaxCount
 * should run before any hit, since SetCount reads the tag, the type and the property.
 */
using System;
using System.Collections;
using UnityEngine;

public class Cell : MonoBehaviour, IHitableByBall, IEventListener, GenericEventListener<GameEventType, object[]>
{
    /// <summary>
    /// Static handle that each Awake sets, so it points at the most recently awakened brick.
    /// </summary>
    private static Cell instance = null;
    public static Cell Get
    {
        get
        {
            if (instance == null)
            {
                instance = new Cell();
            }
            return instance;
        }
    }

    private bool isTurn = false;
    private SpriteRenderer spriteRenderer;
    private TextMesh number;
    private Vector3 startScale;

    private int _count = 0;
    private bool _isAlive = true;
    private CellType hitableType;
    private int hitCount = 0;

    private int _maxCount;
    public StageProperty stageCellProperty;
    
    private string tag_BrickSquareSteel;

    public int GetCount()
    {
        return _count;
    }

    public void SetHitableType(CellType hitableType)
    {
        this.hitableType = hitableType;
    }

    public CellType GetHitableType()
    {
        return hitableType;
    }

    /// <summary>
    /// Cells answer only to the Brick group, so callers can filter hitables by group.
    /// </summary>
    public bool isCellGroup(CellGroup cellGroup)
    {
        return cellGroup == CellGroup.Brick;
    }

    /// <summary>
    /// A non-null property switches sprite tiers from the max-count ratio in SetCountImage to the
    /// fixed thresholds in SetPropertyImage.
    /// </summary>
    public void SetProperty(StageProperty stageCellProperty)
    {
        this.stageCellProperty = stageCellProperty;
    }
    
    private void Awake()
    {
        instance = this;
        spriteRenderer = Utility.GetComponent<SpriteRenderer>(transform, "Image");
        startScale = spriteRenderer.transform.localScale;

        number = Utility.GetComponent<TextMesh>(transform, "Count");
        Utility.GetComponent<MeshRenderer>(transform, "Count").sortingOrder = 8;
        
        _isAlive = true;

    }
    
    /// <summary>
    /// Takes away a fraction of the current count, truncated toward zero: with 50 and
    /// MinusCellCountPercent 0.3, 15 is removed and 35 remains. The loss is not added to hitCount,
    /// so ResetTurn does not give it back.
    /// </summary>
    public void ItemBreaker()
    {
        Instantiate(ResourceLoader.Get.GetLoadResources("st_Effect_02")).position = transform.position;
        SetCount(_count - (int)(_count * TableSettings.Get.MinusCellCountPercent));
    }

    /// <summary>
    /// Stores the starting count as the scale for sprite tiers, and the tag that marks steel
    /// bricks, before showing that count.
    /// </summary>
    public void SetMaxCount(int Count, string btag)
    {
        _maxCount = Count;
        tag_BrickSquareSteel = btag;
        SetCount(Count);
    }
    
    private void SetCount(int count)
    {
        _count = count;

        // 브릭 s,t에 숫자가 보이지 않도록 수정(230222)
        if(!tag_BrickSquareSteel.Equals("BrickSquareSteel"))
        {
            number.text = _count.ToString();
        }

        // Bricks without a stage property grade their sprite against the max count; the rest use
        // the property's thresholds.
        if (stageCellProperty == null)
        {
            SetCountImage();
        }
        else
        {
            SetPropertyImage();
        }
    }

    /// <summary>
    /// Checks thresholds from the highest down and takes the first one met, giving levels 6 to 1,
    /// so grade needs at least five entries. With grade {10, 20, 30, 40, 50}, a count of 25 passes
    /// grade[1] but not grade[2], so the level is 3.
    /// </summary>
    public void SetPropertyImage()
    {
        int level = 0;
        if (_count >= stageCellProperty.grade[4])
        {
            level = 6;
        }
        else if (_count >= stageCellProperty.grade[3])
        {
            level = 5;
        }
        else if (_count >= stageCellProperty.grade[2])
        {
            level = 4;
        }
        else if (_count >= stageCellProperty.grade[1])
        {
            level = 3;
        }
        else if (_count >= stageCellProperty.grade[0])
        {
            level = 2;
        }
        else
        {
            level = 1;
        }
        
        // The level digit ends the sprite name; shapes other than these five keep their current
        // sprite.
        switch (hitableType)
        {
            case CellType.Brick_Square:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_o_0{level}");
                break;
            case CellType.Brick_Triangle:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_b_0{level}");
                break;
            case CellType.Brick_Triangle90:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_d_0{level}");
                break;
            case CellType.Brick_Triangle180:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_q_0{level}");
                break;
            case CellType.Brick_Triangle270:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_p_0{level}");
                break;
        }
    }
    
    /// <summary>
    /// Splits the max count into six bands using integer division. With a max of 12 the band is 2,
    /// so a count of 7 gives 7 / 2 + 1 = 4, and the full count of 12 gives 7, capped at 6. Max
    /// counts of 6 or less always show level 1, which also keeps the band width from reaching zero.
    /// </summary>
    private void SetCountImage()
    {
        int level = 0;
        if (_maxCount > 6)
        {
            level = Mathi.Min(6, _count / (_maxCount / 6) + 1);
        }
        else
        {
            level = 1;
        }
        
        
        switch (hitableType)
        {
            case CellType.Brick_Square:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_o_0{level}");
                break;
            case CellType.Brick_Triangle:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_b_0{level}");
                break;
            case CellType.Brick_Triangle90:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_d_0{level}");
                break;
            case CellType.Brick_Triangle180:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_q_0{level}");
                break;
            case CellType.Brick_Triangle270:
                spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Brick_p_0{level}");
                break;
        }
    }

    /// <summary>
    /// Gives every hitable collider on the ray to the right, then on the ray to the left, a hit
    /// equal to its own GetCount. This drops ordinary Cells on the row to zero in one call, and
    /// line-type bricks among them clear their own lines in turn.
    /// </summary>
    private void CheckCellWidth()
    {
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.right, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(hitableByBall.GetCount());
            }
        }
        
        raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.left, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(hitableByBall.GetCount());
            }
        }
    }

    /// <summary>
    /// Works like CheckCellWidth, but along the column, upward and then downward.
    /// </summary>
    private void CheckCellHeight()
    {
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.up, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(hitableByBall.GetCount());
            }
        }
        
        raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.down, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(hitableByBall.GetCount());
            }
        }
    }

    /// <summary>
    /// Undo for the last turn: gives back every point ball hits took since the turn began and makes
    /// the brick visible and hittable again.
    /// </summary>
    public void ResetTurn()
    {
        Utility.SetVisible(transform, true);
        SetCount(_count + hitCount);
        hitCount = 0;
        _isAlive = true;
    }
    
    /// <summary>
    /// Commits the turn at its start, so these hits can no longer be undone; a brick left at zero
    /// or below is destroyed here rather than at the moment it died.
    /// </summary>
    private void RemoveCell()
    {
        hitCount = 0;

        // A count of zero or below is destroyed.
        if (_count <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Steel bricks ignore every hit, and a brick already at zero ignores further hits until
    /// ResetTurn revives it.
    /// </summary>
    public void Hit(int count)
    {
        // block scurrying when dead
        if(!_isAlive || tag_BrickSquareSteel.Equals("BrickSquareSteel")) {
            return;
        }

        // Recorded so ResetTurn can restore these points if the turn is undone.
        hitCount += count;
        SetCount(_count - count);

        // A 0.1 punch over 0.1 seconds shrinks the sprite to 90% in 0.05 seconds and grows it back
        // in another 0.05.
        StartCoroutine(DOPunchScaleCoroutine(0.1f, 0.1f));

        if (_count <= 0)
        {
            // block scurrying when dead
            _isAlive = false;

            // The line clear runs after _isAlive is false, so any hit it sends back to this brick
            // returns at once instead of killing it twice.
            switch (hitableType)
            {
                case CellType.Brick_Width:
                    Instantiate(ResourceLoader.Get.GetLoadResources("aLight_z_01"), transform.position, Quaternion.identity);
                    CheckCellWidth();
                    break;
                case CellType.Brick_Height:
                    Instantiate(ResourceLoader.Get.GetLoadResources("aLight_z_02"), transform.position, Quaternion.identity);
                    CheckCellHeight();
                    break;
                case CellType.Brick_Cross:
                    Instantiate(ResourceLoader.Get.GetLoadResources("aLight_z_03"), transform.position, Quaternion.identity);
                    CheckCellWidth();
                    CheckCellHeight();
                    break;
            }
            
            // The brick is only hidden, not destroyed, so ResetLastTurn can still bring it back;
            // RemoveCell destroys it at the next turn start.
            Utility.SetVisible(transform, false);

            GameObject gameObject_DieB = ObjectPoolManager.Instance.die_b_01.PopObject();
            gameObject_DieB.transform.position = transform.position;
            
            EventManager.Get.SendGameEvent(GameEventType.DeleteCell, transform);
        }
        
        // Every hit on a shaped brick, fatal or not, places a piece from the pool for that shape
        // at the brick.
        switch (hitableType)
        {
            case CellType.Brick_Square:
                GameObject gameObject_Brick_o = ObjectPoolManager.Instance.brick_o.PopObject();
                gameObject_Brick_o.transform.position = transform.position;
                break;
            case CellType.Brick_Triangle:
                GameObject gameObject_Brick_b = ObjectPoolManager.Instance.brick_b.PopObject();
                gameObject_Brick_b.transform.position = transform.position;
                break;
            case CellType.Brick_Triangle90:
                GameObject gameObject_Brick_d = ObjectPoolManager.Instance.brick_d.PopObject();
                gameObject_Brick_d.transform.position = transform.position;
                break;
            case CellType.Brick_Triangle180:
                GameObject gameObject_Brick_q = ObjectPoolManager.Instance.brick_q.PopObject();
                gameObject_Brick_q.transform.position = transform.position;
                break;
            case CellType.Brick_Triangle270:
                GameObject gameObject_Brick_p = ObjectPoolManager.Instance.brick_p.PopObject();
                gameObject_Brick_p.transform.position = transform.position;
                break;
        }
    }

    /// <summary>
    /// Scales the Image child from startScale toward startScale × (1 − amplitude) and back, each
    /// half lasting time / 2. Lerp clamps the overshoot on the last frame, and the final assignment
    /// snaps back to startScale exactly.
    /// </summary>
    public IEnumerator DOPunchScaleCoroutine(float amplitude, float time = 1)
    {
        var midScale = startScale * (1f - amplitude);
        var count = 0f;
        var firstDuration = time / 2;
        while (count < firstDuration)
        {
            count += Time.deltaTime;
            spriteRenderer.transform.localScale = Vector3.Lerp(startScale,
                midScale,
                count / firstDuration);
            yield return null;
        }
        

        count = 0f;
        while (count < firstDuration)
        {
            count += Time.deltaTime;
            spriteRenderer.transform.localScale = Vector3.Lerp(midScale,
                startScale,
                count / firstDuration);
            yield return null;
        }
        spriteRenderer.transform.localScale = startScale;
    }
    
    /// <summary>
    /// Bricks listen only while enabled, so disabled or destroyed bricks get no turn events.
    /// </summary>
    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    /// <summary>
    /// ResultSuccess destroys every brick; a turn start commits hits through RemoveCell, and
    /// ResetLastTurn undoes them.
    /// </summary>
    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ResultSuccess:
                Destroy(gameObject);
                break;
            case GameEventType.InGame_Start_Turn:
                RemoveCell();
                break;
            case GameEventType.ResetLastTurn:
                ResetTurn();
                break;
        }
    }
}
