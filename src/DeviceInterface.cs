/*
 * Declares the calls game code makes to the device, from version and ids to browser, uninstaller,
 * logging and model.
 */
using System;

/** 端末の機能を呼び出す関数群 (AndroidManager が実装する) */
public interface DeviceInterface {
	
	string GetVersion();
	
	String GetDeviceId();
	
	string GetMacAddress();
	
	string GetSdPath();
	
	bool HasReqSize(double reqSize);
	
	Boolean CanConnectNW();
	
	void StartWebBrowser(string uri);
	
	void StartUninstaler();
	
	void Log(string msg);
	
	void GC();
	
	String GetModel();
}
