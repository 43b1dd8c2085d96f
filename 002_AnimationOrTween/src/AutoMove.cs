/*
 * While the object's local Y is below height + 100, it moves by step units per second; once past
 * that, it snaps back to initialY, giving a repeating scroll.
 */
using UnityEngine;

/// <summary>
/// プロローグフラッシュ用のオブジェクトを動かすクラス
/// </summary>
public class AutoMove : MonoBehaviour
{
	public	float	height;
	public	float	step;
	public	float	initialY;

	void Reset()
	{
        SetLocalPositionY( initialY );
	}

	void Update()
	{
		if( transform.localPosition.y < height + 100f )
		{
            SetLocalPositionY( transform.localPosition.y + step * Time.deltaTime );
		}
		else
		{
            Reset();
		}
	}

    void SetLocalPositionY( float _y )
    {
        transform.localPosition = new Vector3( transform.localPosition.x, _y, transform.localPosition.z );
    }
}
