/*
 * Authentication step that sends a GameSparks device authentication request and handles the reply.
 * On success it records an initialization analytics event, marks the step successful, passes the
 * response to the callback if one was given, and logs an Answers event. On error it hands control
 * to the base class's retry handling.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;

public class GameSparksAuthenticationStep : AuthenticationStep 
{
	System.Action<GameSparks.Api.Responses.AuthenticationResponse>  OnSuccessCallback;
    public GameSparksAuthenticationStep(System.Action<GameSparks.Api.Responses.AuthenticationResponse> onSuccessCallback) {
        OnSuccessCallback = onSuccessCallback;
    }
    protected override void DoStep()
    {

       new DeviceAuthenticationRequest().Send((response) =>
        {
            ProcessGSAuthResponse(response);
        });
    }

    void ProcessGSAuthResponse(AuthenticationResponse response) {
        if (response.HasErrors == false)
        {
            AnalyticsManager.Instance().InitializationEvent("initialization_GameSparksAuthenticationStep_Success");
            StepSuccessful();

            if (OnSuccessCallback != null) {
                OnSuccessCallback(response);
            }
            Fabric.Answers.Answers.LogCustom("AuthenticateDevice.GameSparksAuthStep.Success", null);
        }
        else {
            ManageRetries("AuthenticateDevice.GameSparksAuthStep.Fail", "ProcessGSAuthResponse", 5, 0f);
        }
    }
}
