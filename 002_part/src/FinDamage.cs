/*
 * Tracks a three-point fin health, shown as the colour of the parent Body, and mirrors each change
 * to the parent's HealthAndDefense. Touching a collider named in the sibling Senses' rivalArray
 * costs one point. A nearby Ribbonfish part sets threatened, which lets one press of the bite
 * button cost a point until a trigger exit clears it. One point regenerates every healRate
 * seconds.
 */
using UnityEngine;

[System.Serializable]
public class FinDamage : MonoBehaviour {
	public int maxHP;
	public int currHP;
	public float healRate;
	private bool threatened;
	private string rivalName;
	private float lastHealed;
	private bool bitten;
	
	public void Start(){
		maxHP = 3;
		currHP = 3;
		lastHealed = Time.fixedTime;
		setColor();
		threatened = false;
		bitten = false;
	}
	
	public void Update()
	{
		// damage also resets lastHealed, so healing waits a full healRate after a hit; with
		// healRate 5 and a hit at t=10, the next point comes at t=15 or later.
		if(currHP < maxHP && Time.fixedTime - lastHealed >= healRate){
			currHP ++;
			setColor();
			lastHealed = Time.fixedTime;
			((HealthAndDefense)transform.parent.GetComponent("HealthAndDefense")).healDamage(20);
		}
		if(threatened && !bitten && Input.GetButtonDown("bite"))
		{
			damage(20);
			// bitten allows only one bite per threat, until OnTriggerExit resets it.
			bitten = true;
		}
	}
		
	public void OnTriggerEnter (Collider c)
	{
		var defenses = ((Senses)transform.parent.FindChild("Senses").gameObject.GetComponent("Senses")).rivalArray;
		foreach (string d in defenses){
			if(c.name == d){
				damage(20);
				rivalName = c.name;
			} else if(c.name != "Senses" && c.transform.parent && c.transform.parent.name == "Ribbonfish(Clone)"){
				rivalName = "Ribbonfish(Clone)";
				threatened = true;
			}
		}
	}
	
	public void OnTriggerExit(Collider c)
	{
		// Any trigger exit clears the threat when the last rival seen was a Ribbonfish.
		if(rivalName == "Ribbonfish(Clone)"){
			threatened = false;
			bitten = false;
		}
	}
	
	public void damage(int amt){
		// currHP stops at zero, and HealthAndDefense is told only when a point is actually lost.
		if(currHP > 0){
			currHP --;
			setColor();
			lastHealed = Time.fixedTime;
			((HealthAndDefense)transform.parent.GetComponent("HealthAndDefense")).dealDamage(amt);
		}
		
	}
	public void setColor(){
		Color tempColor;
		if(currHP == 3)
			tempColor = Color.blue;
		else if(currHP == 2)
			tempColor = Color.yellow;
		else if(currHP == 1)
			tempColor = Color.red;
		else
			tempColor = Color.red;
		transform.parent.FindChild("Body").GetChild(0).renderer.materials[0].color = tempColor;
	}
}
