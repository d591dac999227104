// Stands in for the capture service: starts it where --urls says (loopback).
CaptureService.CaptureServer.Create(args).Run();
