/*
 * Sets one material or one sorting layer name on a car's sprite renderers: the named wheels, the
 * wheel array, the body and its extra part. Only sorting layers also reach the extraPortion
 * renderers. Single renderers that are unassigned are skipped.
 */
using UnityEngine;

public class CarCustomizationLoader : MonoBehaviour {

	public SpriteRenderer[] wheels;
	public SpriteRenderer FrontWheel;
	public SpriteRenderer BackWheel;
	public SpriteRenderer ExtraWheel;
	public SpriteRenderer[] extraPortion;
	public SpriteRenderer Body;
	public SpriteRenderer bodyExtra;
	public Material changableCarMat;

	public void AssignMaterial( Material _mat){

		if( FrontWheel ){
			FrontWheel.material = _mat;
		}
		
		if( BackWheel ){
			BackWheel.material = _mat;
		}
		
		if( ExtraWheel ){
			ExtraWheel.material = _mat;
		}
		
		// The wheel array is written only when it holds more than three entries, for example four,
		// and its entries are not null-checked.
		if( wheels.Length > 3 ){

			for( int i=0; i< wheels.Length; i++){
				wheels[i].material = _mat;
			}
		}
		
		if( Body ){
			Body.material = _mat;
		}

		if( bodyExtra){
			bodyExtra.material = _mat;
		}

	}

	public void AssignSortingLayer( string _sortingLayer ){

		if( FrontWheel ){
			FrontWheel.sortingLayerName = _sortingLayer;
		}
		
		if( BackWheel ){
			BackWheel.sortingLayerName = _sortingLayer;
		}
		
		if( ExtraWheel != null ){
			ExtraWheel.sortingLayerName = _sortingLayer;
		}
		
		
		if( wheels.Length > 3 ){

			for( int i=0; i< wheels.Length; i++){
				wheels[i].sortingLayerName = _sortingLayer;
			}

		}

		if( Body ){
			
			Body.sortingLayerName = _sortingLayer;

		}

		if( bodyExtra){
			bodyExtra.sortingLayerName = _sortingLayer;
		}

		// Each null entry in extraPortion is skipped on its own, so gaps in the array are allowed.
		for( int i=0; i < extraPortion.Length; i++){
			if( extraPortion[i] != null )
			{
				extraPortion[i].sortingLayerName = _sortingLayer;
			}
		}


	}

}
