/*
 * Holds the player's magma, common metal and precious metal counts and keeps the UiManager texts
 * in step with them. The property setters show a resource pop-up when they store a value: index 0
 * for magma, 1 for metal and 2 for precious. consumeResources spends amounts as a block and
 * refreshes all three texts.
 */
using UnityEngine;

public class PlayerResources : MonoBehaviour
{
	[SerializeField] int _magmaStored;
	[SerializeField] int _commonMetalStored;
	[SerializeField] int _preciousMetalStored;

	[SerializeField] UiManager uiScript;

	public bool canCollectPrecious_;

	public int PreciousMetalStored
	{
		get
		{
			return _preciousMetalStored;
		}
		set
		{
			

			// A value of 0 is ignored. Nonzero values are also dropped until canCollectPrecious_
			// is set to true.
			if (value != 0)
			{
				if (canCollectPrecious_ == true)
				{
					_preciousMetalStored = value;
					uiScript.UpdatePreciousMetalText(_preciousMetalStored);
					uiScript.DisplayResourcePopUp(2);
				}
			}
		}
	}

	public int MagmaStored
	{
		get
		{
			return _magmaStored;
		}
		set
        {
			// The pop-up only shows when magma increases, but any value, including 0, is stored.
			if (value > _magmaStored)
            {
				uiScript.DisplayResourcePopUp(0);
			}

			_magmaStored = value;
			uiScript.UpdateMagmaText(_magmaStored);
		}
	}

	public int CommonMetalStored
	{
		get
		{
			return _commonMetalStored;
		}
		set
		{
			// As with precious metal, a value of 0 is not stored.
			if (value != 0)
			{
				_commonMetalStored = value;
				uiScript.UpdateMetalText(_commonMetalStored);
				uiScript.DisplayResourcePopUp(1);
			}
		}
	}

	public bool consumeResources(int magma, int common, int precious)
	{
		// All three amounts are checked before any is subtracted, so a failed call changes
		// nothing; for example, 12 metal against a demand of 10 leaves 2. The backing fields are
		// written directly, so no pop-ups appear.
		if (_magmaStored >= magma && _commonMetalStored >= common && _preciousMetalStored >= precious)
		{
			_magmaStored -= magma;
			_commonMetalStored -= common;
			_preciousMetalStored -= precious;
			updateResourceUI();
			print("Level Up");
			return true;
		}
		else
		{
			return false;
		}
	}

	public void updateResourceUI()
    {
		uiScript.UpdateMagmaText(_magmaStored);
		uiScript.UpdateMetalText(_commonMetalStored);
		uiScript.UpdatePreciousMetalText(_preciousMetalStored);
	}
}
