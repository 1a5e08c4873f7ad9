/*
 * Debug screen drawn with IMGUI. Each OnGUI pass resets the layout with RefreshUI, then stacks
 * full-width labels and buttons from top to bottom through NextButtonRect. The buttons trigger
 * login, a forced full sync and MailService calls, and their results are logged.
 */
using System;
using UnityEngine;

public class TestRemoteScene : MonoBehaviour
{

	float buttonYSize;
	float buttonXSize;
	float buttonBorder;
	float buttonYIncrement;
	
	float currentY;
	
	void Start()
	{ 
		LogConsole.Initialize();
	}
    
	void OnGUI() {
		RefreshUI();
		
		GUI.Label(NextButtonRect(), "Access token : " + SocialNetwork.Get.AccessToken); 
		GUI.Label(NextButtonRect(), "User id : " + SocialNetwork.Get.UserId); 
		
		if (GUI.Button(NextButtonRect(), "1. Login"))
        {
			SocialNetwork.Get.Autorize();
        }
		
		if (GUI.Button(NextButtonRect(), "2. Sycnhronize")) {
			// Sets the flag first so this sync fetches friends and full game state.
			SyncGameService.Instance.NeedFullSycnhronisation = true;
			SyncGameService.Instance.Synchronize();
			
		}
		
		if (GUI.Button(NextButtonRect(), "4. Get Mail")) {
			MailService.GetMail((mail) => {
				Debug.Log("Mail getted. Inbox:");
				
				mail.Inbox.ForEach((inbox) => {
					
					Debug.Log(inbox.ItemId + " " + inbox.ItemType + " " + inbox.RequestTime + " " + inbox.UserId);
						
					
				});
				
				Debug.Log("Requests: ");
				
				mail.Requests.ForEach((request) => {
					
					Debug.Log(request.ItemType + " " + request.RequestTime + " " + request.UserId);
					
				});
				
				Debug.Log("Sended Hearts: "+mail.LifePresented.Count);
				Debug.Log("Requested Hearts: "+mail.LifeRequestUsers.Count);
			});
		}
		
		if (GUI.Button(NextButtonRect(), "5. Request Lifes")) {
			MailService.RequestLife(new string[2] {"10000001","10000002"}, (sended) => {
				
				Array.ForEach(sended, i => Debug.Log("id : " + i));
				
			}, () => {
				Debug.Log("Send Error");
			});
		}
		if (GUI.Button(NextButtonRect(), "5. Present Lifes")) {
			MailService.PresentLife(new string[2] {"10000001", "10000002"}, (sended) => {
				
				Array.ForEach(sended, i => Debug.Log("id : " + i));
				
			}, () => {
				Debug.Log("Send Error");
			});
		}
		
		if (GUI.Button(NextButtonRect(), "6. Accept All")) {
			MailService.AcceptAllInboxItems();
		}
		
		if (GUI.Button(NextButtonRect(), "7. Accept One")) {
			
			// Returning here ends this OnGUI pass, so the Flush button below is not drawn in that
			// pass.
			if (!MailService.IsMailAvailable || MailService.ActualMail.Inbox.Count < 1) {
				Debug.Log("Inbox is empty");
				return;
			}
			MailService.AcceptInboxItem(MailService.ActualMail.Inbox[0]);
		}
		
		if (GUI.Button(NextButtonRect(), "8. Flush All Requests")) {
			MailService.FlushAllRequests();
		}
    }
	
	void Update() {
		
		
	}
	
	private void RefreshUI()
	{
		buttonBorder = 2;
		buttonYSize = 51;
		
		// Starts one row above the top so the first increment lands at y = 2 (-51 + 53).
		currentY = -buttonYSize;
		// Full screen width minus a 2-pixel border on each side.
		buttonXSize = Screen.width - buttonBorder * 2;
		buttonYIncrement = buttonYSize + buttonBorder;
	}
	
	private Rect NextButtonRect()
	{
		// Advances currentY as a side effect, so the order of calls decides the vertical order.
		return new Rect(buttonBorder, currentY += buttonYIncrement, buttonXSize, buttonYSize);
	}
}
