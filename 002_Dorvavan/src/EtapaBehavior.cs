/*
 * Stores a stage id; SetActive makes it AppController's active stage and resets
 * LoadTimelineData.loadEjercicio to 0.
 */
using UnityEngine;

public class EtapaBehavior : MonoBehaviour {

	public int id;

	void setId(int newId){
		this.id = newId;
	}
	
	void SetActive(){
		AppController.activeEtapaId = this.id;
		LoadTimelineData.loadEjercicio = 0;
	}
}
