/*
 * Forwards UI toggle values to EasyTouch's auto-select and picked-object settings. It also turns
 * pickable 3D layers 8, 9 and 10 on or off by editing the current mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect(bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}

	public void SetAutoUpdate(bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}

	public void Layer1(bool value){

		LayerMask lm = EasyTouch.Get3DPickableLayer();
	
		if (value){
			lm |= 1 << 8; 
		}
		else{	
			// These two complements give the original mask with this bit cleared. For example,
			// mask 1792 (layers 8 to 10) becomes 1536.
			lm = ~ lm;
			lm = ~ (lm | 1 << 8);
		}

		EasyTouch.Set3DPickableLayer( lm );
	}

	public void Layer2(bool value){
		
		LayerMask lm = EasyTouch.Get3DPickableLayer();
		
		if (value){
			lm |= 1 << 9; 
		}
		else{	
			lm = ~ lm;
			lm = ~ (lm | 1 << 9);
		}
		
		EasyTouch.Set3DPickableLayer( lm );
	}

	public void Layer3(bool value){
		
		LayerMask lm = EasyTouch.Get3DPickableLayer();
		
		if (value){
			lm |= 1 << 10; 
		}
		else{	
			lm = ~ lm;
			lm = ~ (lm | 1 << 10);
		}
		
		EasyTouch.Set3DPickableLayer( lm );
	}
}
