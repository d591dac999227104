/*
 * Prints one console line for each shared helper's result: a success and a not-found
 * OperationResult, two scan-setting display names, the storage folders and two monthly success
 * rates.
 */
using Braravik.Common.Constants;
using Braravik.Common.Helpers;
using Braravik.Common.Models;
using Braravik.Core.Models;

// A short tour of the shared model library: each line prints what a helper returns.
var ok = OperationResult<string>.SuccessResult(data: "document-42");
Console.WriteLine($"SuccessResult: {ok.Success}, {ok.StatusCode}, data={ok.Data}");

var missing = OperationResult<string>.NotFound();
// The null-coalescing prints the word null for a missing Data value instead of leaving a blank.
Console.WriteLine($"NotFound: {missing.Success}, {(int)missing.StatusCode} {missing.Message}, data={missing.Data ?? "null"}");

Console.WriteLine($"GetDisplayName(COLOUR_BW): {ScanSetting.GetDisplayName(ColorMode.COLOUR_BW)}");
Console.WriteLine($"GetDisplayName(DPI_300): {ScanSetting.GetDisplayName(Resolution.DPI_300)}");

Console.WriteLine($"PR_STORAGE: {Environment.GetEnvironmentVariable("PR_STORAGE") ?? "(not set)"}");
Console.WriteLine($"DocumentStoreFolder: {BraravikConstants.DocumentStoreFolder}");
Console.WriteLine($"TempFolder: {BraravikConstants.TempFolder}");

// 7/9 is about 77.8, so the printed value shows how SuccessRate handles a ratio that is not a
// whole number.
var month = new MonthlyStatModel { TotalDocuments = 9, TotalSuccess = 7 };
Console.WriteLine($"SuccessRate of 7/9: {month.SuccessRate}%");
// A fresh model has no documents, which is the case where a rate would divide by zero.
Console.WriteLine($"SuccessRate with no documents: {new MonthlyStatModel().SuccessRate}%");
