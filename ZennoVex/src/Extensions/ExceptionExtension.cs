using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Utilities.Debug;

namespace ZennoVex.Extensions
{
    /// <summary>
    /// Error reporting to the console and App Center Crashes.
    /// </summary>
    public static class ExceptionExtension
    {
        /// <summary>
        /// Null gives just the separator line breaks with empty message and stack.
        /// </summary>
        public static string ToLogString(this Exception self)
        {
            try
            {
                return
                    $"{self?.Message}\n\n{self?.StackTrace}";
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the exception to the console and reports it with <see cref="Crashes.TrackError(Exception, IDictionary{string, string}, ErrorAttachmentLog[])"/>
        /// </summary>
        /// <param name="self">Exception</param>
        /// <param name="message">Problem message</param>
        /// <param name="properties">Properties</param>
        /// <param name="attachmentLogs">Attachment log files</param>
        /// <param name="isTrackLog">Set TRUE for logging in Debug Service</param>
        /// <param name="shouldReport">Set FALSE to write the exception to the console only</param>
        /// <param name="throwError">Set TRUE to throw the exception again once it is tracked</param>
        public static void TrackError(this Exception self, string message = null, Dictionary<string, string> properties = null, ErrorAttachmentLog[] attachmentLogs = null, bool isTrackLog = false, bool shouldReport = true, bool throwError = false)
        {
            // Collects messages from the whole inner and aggregate chain, including the outer
            // exception.
            string formattedString = self.ToFormattedString();

            string v = "[TrackError] " + self.ToLogString();
            if (!string.IsNullOrWhiteSpace(message))
            {
                v += "\n\n" + message;
            }

            if (!string.IsNullOrWhiteSpace(formattedString))
            {
                v += "\n\n Inner message:\n" + formattedString;
            }

            Console.WriteLine(v);

            // This exception type, and any call with shouldReport off, is only written to the
            // console, never sent to Crashes.
            if (self is RealmNotInitializedException || !shouldReport)
            {
                return;
            }

            if (properties == null)
            {
                properties = new Dictionary<string, string>();
            }

            if (attachmentLogs == null)
            {
                attachmentLogs = new ErrorAttachmentLog[0];
            }

            // Adding to a caller-supplied dictionary that already has a Message key throws
            // ArgumentException.
            if (!string.IsNullOrWhiteSpace(message))
            {
                properties.Add("Message", message);
            }

            if (!string.IsNullOrWhiteSpace(formattedString))
            {
                List<ErrorAttachmentLog> errorAttachments = attachmentLogs.ToList();
                // The joined messages go in an attachment so they are not truncated as a property
                // value.
                errorAttachments.Add(ErrorAttachmentLog.AttachmentWithBinary(Encoding.UTF8.GetBytes(formattedString), "InnerMessage.txt", "text/json"));
                attachmentLogs = errorAttachments.ToArray();
            }

            Crashes.TrackError(self, properties, attachmentLogs);

            if (isTrackLog)
            {
                DebugService.TrackLog(Services.App.Services.App.LogLevel.Error, message, self);
            }

            if (throwError)
            {
                throw self;
            }
        }

        /// <summary>
        /// Get all available messages from Exception and InnerException (include AggregateException)
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static string ToFormattedString(this Exception exception)
        {
            try
            {
                var messages = exception.GetAllExceptions()
                                        .Where(e => !string.IsNullOrWhiteSpace(e.Message))
                                        .Select(e => e.Message.Trim());

                // Indents continuation lines of multi-line messages under their entry.
                return string.Join(Environment.NewLine, messages)
                             .Replace("\n", "\n\t\t");
            }
            catch
            {
                return "InnerException formatted failed";
            }
        }


        /// <summary>
        /// https://stackoverflow.com/a/12392566
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static IEnumerable<Exception> GetAllExceptions(this Exception exception)
        {
            // Walks depth-first starting with the exception itself; for AggregateException only
            // its InnerExceptions list is followed, not InnerException.
            yield return exception;

            if (exception is AggregateException aggrEx)
            {
                foreach (Exception innerEx in aggrEx.InnerExceptions.SelectMany(e => e.GetAllExceptions()))
                {
                    yield return innerEx;
                }
            }
            else if (exception.InnerException != null)
            {
                foreach (Exception innerEx in exception.InnerException.GetAllExceptions())
                {
                    yield return innerEx;
                }
            }
        }
    }
}
