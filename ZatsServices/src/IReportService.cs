/*
 * Six Log methods each take a single text string; OnLog subscribers receive two strings and a
 * LogLevels value.
 */
using System;
using Utils.UI.Enums;

namespace Zats.Services
{
    /// <summary>
    /// The reporting service
    /// </summary>
    public interface IReportService
    {
        void LogInfo(string text);

        void LogError(string text);

        void LogOk(string text);

        void LogText(string text);

        void LogTitle(string text);

        void LogWarning(string text);

        event Action<string, string, LogLevels> OnLog;

        /// <summary>
        /// Takes a report file name and returns an HtmlFile.
        /// </summary>
        HtmlFile CreateHtmlFile(string repFile);

        string GetTestRunFolder();

        DateTime GetTestRunTimeStamp();
    }
}
