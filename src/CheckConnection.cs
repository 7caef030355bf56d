/*
 * Holds the state of a connection test, a done flag and a ConnectionTesterStatus result, exposed
 * through isDone and ConnectionTestResult; ResetMe returns every field to its starting value.
 */
using UnityEngine;

public class CheckConnection : MonoBehaviour {
	
	private bool doneTesting = false; //Has it finished testing?
	private bool probingPublicIP = false;
	private float timer = 0.0f;
	private ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined; //Result of test
	
	public bool isDone
	{
		get
		{
			return doneTesting;
		}
	}
	
	public void ResetMe()
	{
		doneTesting=false;
		probingPublicIP=false;
		connectionTestResult=ConnectionTesterStatus.Undetermined;
		timer=0.0f;
	}
	

	public ConnectionTesterStatus ConnectionTestResult{
		get
		{
			return connectionTestResult;
		}
	}
}
