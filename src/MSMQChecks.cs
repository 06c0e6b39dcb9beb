/*
 * Diagnoses MSMQ multicast setup through separate checks, each returning a CheckResult with a pass
 * flag, a text for the user, any caught exceptions and the check's name. The queue checks create a
 * local private queue when it is missing, bind it to the multicast address and purge it. Most then
 * send a MessageNode with Id 123 to the multicast format name and compare what arrives, while
 * CheckBasicMessageSending only reads CanRead. createdQueues records what this instance made, so
 * cleanup removes only those queues. One check counts network interfaces without touching a queue,
 * and two move the work onto a worker task.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Messaging;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;

using System.Net.NetworkInformation;

namespace CacheCluster
{
  /// <summary>
  /// Runs MSMQ checks against one local private queue. Each check creates the queue if it is
  /// missing, and deletes it afterwards only if this instance created it.
  /// </summary>
  public class MSMQChecks
  {
    /// <summary>
    /// Holds the full queue path once the constructor has run; it holds the caller's bare name only
    /// until InitLocalPath rewrites it.
    /// </summary>
    private string localPath;
    /// <summary>
    /// Used to bind receiving queues through MulticastAddress, to build the sending format name and
    /// to form the per-process queue names.
    /// </summary>
    private readonly string multicastAddress;
    /// <summary>
    /// The queues this instance created and has not deleted yet; DeleteQueue deletes only these.
    /// </summary>
    private readonly HashSet<string> createdQueues = new HashSet<string>();

    /// <summary>
    /// A null localPath selects a per-process queue name; any other value is taken as a private
    /// queue name on the local machine, e.g. "checks" becomes .\PRIVATE$\checks.
    /// </summary>
    public MSMQChecks(string localPath, string multicastAddress)
    {
      this.localPath = localPath;
      this.multicastAddress = multicastAddress;
      InitLocalPath();
    }

    /// <summary>
    /// The queue path the checks use, after the naming rule of InitLocalPath.
    /// </summary>
    internal string LocalPath
    {
      get { return localPath; }
    }

    /// <summary>
    /// This function executes some basic operations in order to check if the local message queue setup is good. For checking multicast address use 'CanSendAndReceiveMessage' instead.
    /// </summary>
    public CheckResult CheckBasicMessageSending()
    {
      CheckResult result = new CheckResult();
      bool canRead;

      try
      {
        // MulticastAddress and Purge act on the queue itself, so the queue is created first if it
        // is missing.
        CheckAndCreateQueue();
        using (MessageQueue queue = new MessageQueue(localPath))
        {

          try
          {
            // An exception from any of these steps lands in the catch, which records it and counts
            // the check as failed.
            queue.DenySharedReceive = true;
            queue.MulticastAddress = multicastAddress;
            queue.Purge();
            canRead = queue.CanRead;
          }
          finally
          {
            queue.Close();
          }
        }
      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        canRead = false;
      }
      finally
      {
        // Runs on success and failure alike; a queue that existed before the check stays in place
        // because DeleteQueue skips paths this instance did not create.
        DeleteQueue(localPath);
      }

      result.Successful = canRead;

      // {0} takes "true" or "false" and {1} takes an empty string or "not ", so a pass reads
      // "...the queue is set up well."
      string message = "The read property of the reveive queue is set to {0}.\r\n";
      message += "This indicates that the queue is {1}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check the permissions on the queue.\r\n";
      }

      string pass = result.Successful ? "true" : "false";
      string wellsetup = result.Successful ? "" : "not ";
      result.Message = String.Format(message, pass, wellsetup);

      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }

    public CheckResult CanSendAndReceiveMessage()
    {
      CheckResult result = new CheckResult();
      try
      {
        CheckAndCreateQueue();
        using (MessageQueue queue = new MessageQueue(localPath))
        {
          try
          {
            queue.DenySharedReceive = true;
            queue.MulticastAddress = multicastAddress;
            // The formatter must list MessageNode so that Receive can deserialize the XML body
            // back into the struct for the Id comparison.
            queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(MessageNode) });
            // Purge drops messages left from earlier runs, so only the message sent below can
            // satisfy the receive.
            queue.Purge();

            // Sends through the multicast format name rather than the queue path, so delivery
            // depends on the receiving queue's MulticastAddress binding; the arguments deny shared
            // receive, enable the connection cache and open the queue for sending only.
            System.Messaging.MessageQueue sendQueue = new System.Messaging.MessageQueue(@"formatname:multicast=" + multicastAddress, true, true, System.Messaging.QueueAccessMode.Send);
            try
            {

              MessageNode sendObj = new MessageNode() { Id = 123 };
              sendQueue.Send(sendObj);
              // Receive waits up to 5 seconds; on timeout it throws a MessageQueueException, which
              // the outer catch records as a failure.
              MessageNode receiveObj = (MessageNode)queue.Receive(new TimeSpan(0, 0, 5)).Body;
              result.Successful = (receiveObj.Id == sendObj.Id);
            }
            finally
            {
              sendQueue.Close();
              if (sendQueue != null)
                sendQueue.Dispose();
            }
          }
          finally
          {
            queue.Close();
          }
        }
      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        result.Successful = false;
      }
      finally
      {
        DeleteQueue(localPath);
      }

      string message = "This test tries to send a multicast message and will check if the message is received again.\r\n";
      message += "The test did {0}pass for this run.\r\n";
      // Both lines use {0}, so one value, empty or "not ", fills both "did pass" and "set up
      // well".
      message += "This indicates that the queues are {0}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check the permissions on the queue.\r\n";
      }
      string wellsetup = result.Successful ? "" : "not ";
      result.Message = String.Format(message, wellsetup);

      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }

    public CheckResult CanSendAndReceiveMessageInDifferentQueues()
    {
      CheckResult result = new CheckResult();
      // Built from the per-process name, not from localPath, and suffixed with xyz; e.g. address M
      // and process 4242 give .\PRIVATE$\M__4242xyz.
      string secondQueuePath = GetQueuePidName() + "xyz";
      try
      {
        CheckAndCreateQueue();
        // Both queues are bound to the same multicast address below, so a single send must reach
        // each of them.
        CheckAndCreateQueue(secondQueuePath);

        using (MessageQueue queue2 = new MessageQueue(secondQueuePath))
        {




          try
          {
            queue2.DenySharedReceive = true;
            queue2.MulticastAddress = multicastAddress;
            queue2.Formatter = new XmlMessageFormatter(new Type[] { typeof(MessageNode) });
            queue2.Purge();

            using (MessageQueue queue = new MessageQueue(localPath))
            {

              try
              {
                queue.DenySharedReceive = true;
                queue.MulticastAddress = multicastAddress;
                queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(MessageNode) });
                queue.Purge();

                System.Messaging.MessageQueue sendQueue = new System.Messaging.MessageQueue(@"formatname:multicast=" + multicastAddress, true, true, System.Messaging.QueueAccessMode.Send);
                try
                {

                  MessageNode sendObj = new MessageNode() { Id = 123 };
                  sendQueue.Send(sendObj);
                  // The two receives run one after the other, each with its own 5-second limit, so
                  // this check can take up to 10 seconds before it fails.
                  MessageNode receiveObj = (MessageNode)queue.Receive(new TimeSpan(0, 0, 5)).Body;
                  MessageNode receiveObj2 = (MessageNode)queue2.Receive(new TimeSpan(0, 0, 5)).Body;
                  // Passes only when both queues return Id 123.
                  result.Successful = (receiveObj.Id == sendObj.Id && sendObj.Id == receiveObj2.Id);
                }
                finally
                {
                  sendQueue.Close();
                  if (sendQueue != null)
                    sendQueue.Dispose();
                }
              }
              finally
              {
                queue.Close();
              }
            }
          }
          finally
          {
            queue2.Close();
          }
        }
      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        result.Successful = false;
      }
      finally
      {
        // Each path is deleted on its own, so if creating the second queue throws, the first one
        // is still removed when this instance created it.
        DeleteQueue(localPath);
        DeleteQueue(secondQueuePath);
      }

      string message = "This test tries to send a multicast message and will check if the message is received again.\r\n";
      message += "Two queues are used to receive messages. Both queues need to receive the sent message in order to pass this test.\r\n";
      message += "The test did {0}pass for this run.\r\n";
      message += "This indicates that the queues are {0}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check the permissions on the queue.\r\n";
      }
      string wellsetup = result.Successful ? "" : "not ";
      result.Message = String.Format(message, wellsetup);

      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }

    /// <summary>
    /// Static because it reads only the machine's network interfaces and no queue state.
    /// </summary>
    public static CheckResult CountAvailableNics()
    {
      CheckResult result = new CheckResult();
      int c = 0;
      try
      {
        NetworkInterface[] allNics = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface nic in allNics)
        {
          // An interface counts only when all three conditions hold; e.g. an Ethernet card that is
          // down, or a wireless card, adds nothing.
          if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet && nic.OperationalStatus == OperationalStatus.Up &&
              nic.SupportsMulticast)
          {
            c++;
          }
        }
      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        result.Successful = false;
      }

      result.Count = c;

      // The pass decision comes after the catch, so any count above zero sets Successful to true
      // even when an exception was also recorded.
      if (result.Count > 0)
      {
        result.Successful = true;
      }

      string message = "This test checks the existing network interfaces.\r\nThe following properties need to be set in order to be a valid interface.\r\n";
      message += "- InterfaceType = Ethernet\r\n";
      message += "- OperationalStatus = Up\r\n";
      message += "- SupportsMulticast = true\r\n\r\n";
      message += "Found {0} network interfaces to be used. \r\n";
      message += "The test did {1}pass for this run.\r\n";
      message += "This indicates that the network interfaces are {1}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check your network interfaces.\r\nSee the Telerik Data Access documenation for more help on this topic.\n\n";
      }
      string wellsetup = result.Successful ? "" : "not ";
      // {0} takes the count and {1} the empty or "not " text.
      result.Message = String.Format(message, result.Count, wellsetup);

      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }

    public CheckResult CanSendAndReceiveInThread()
    {
      CheckResult result = new CheckResult();
      try
      {
        // The whole send-and-receive check runs on a pool task, and its CheckResult replaces the
        // local one; only Message and CheckName are rewritten below, so Successful and Exceptions
        // come from the inner run.
        var task = Task.Factory.StartNew(() => { result = CanSendAndReceiveMessage(); });
        try
        {
          // Ten seconds leave room for the inner check's 5-second receive; on timeout WaitAll
          // returns false instead of throwing.
          Task.WaitAll(new Task[] { task }, new TimeSpan(0, 0, 10));
        }
        finally
        {
          // Disposing a task that has not finished throws InvalidOperationException, so a timeout
          // ends in the catch below as a failure.
          if (task != null)
            task.Dispose();
        }
      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        result.Successful = false;
      }


      string message = "This test tries to send a multicast message and will check if the message is received again.\r\n";
      message += "The send and receive operation is executed inside a thread.\r\n";
      message += "The test did {0}pass for this run.\r\n";
      message += "This indicates that the queues are {0}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check the permissions on the queue.\r\n";
      }
      string wellsetup = result.Successful ? "" : "not ";
      result.Message = String.Format(message, wellsetup);

      // Set after the inner result has been adopted, so CheckName names this method and not
      // CanSendAndReceiveMessage.
      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }

    public CheckResult CanReceiveInThread()
    {

      CheckResult result = new CheckResult();
      // Exceptions from the worker are gathered here and added to the result only after the task
      // has been awaited.
      List<Exception> caught = new List<Exception>();
      object waitInst = new object();
      // Set under the lock with each pulse, so a pulse that comes before the sender waits is not lost.
      bool ready = false;
      // Shared with the worker, so the Id it receives can be compared with the message the main
      // thread sends.
      MessageNode sendMessage = new MessageNode() { Id = 123 };

      try
      {
        var task = Task.Factory.StartNew(() =>
        {

          try
          {
            CheckAndCreateQueue();
            using (MessageQueue queue = new MessageQueue(localPath))
            {

              try
              {
                queue.DenySharedReceive = true;
                queue.MulticastAddress = multicastAddress;
                queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(MessageNode) });
                queue.Purge();

                // signal the sender before the call to receive is made.
                lock (waitInst)
                {
                  ready = true;
                  Monitor.PulseAll(waitInst);
                }

                // A message sent after the pulse but before this call still waits in the already
                // bound queue, so the 5-second receive picks it up.
                MessageNode receiveObj = (MessageNode)queue.Receive(new TimeSpan(0, 0, 5)).Body;
                result.Successful = (receiveObj.Id == sendMessage.Id);
              }
              finally
              {
                queue.Close();
              }
            }
          }
          catch (Exception e)
          {
            // Signalling on failure as well keeps the main thread from waiting the full 10 seconds
            // when the queue could not be set up.
            caught.Add(e);
            lock (waitInst)
            {
              ready = true;
              Monitor.PulseAll(waitInst);
            }
          }
          finally
          {
            // The queue is deleted on the worker after its receive has ended, so it is never
            // removed while a receive is pending.
            DeleteQueue(localPath);
          }


        });

        // Monitor.Wait releases the lock while waiting and is skipped if the worker has already
        // set ready; after 10 seconds without a signal the send goes ahead anyway.
        lock (waitInst)
        {
          if (!ready)
            Monitor.Wait(waitInst, new TimeSpan(0, 0, 10));
        }
        // to make sure the queue started and a receive call is made.
        using (System.Messaging.MessageQueue sendQueue = new System.Messaging.MessageQueue(@"formatname:multicast=" + multicastAddress, true, true, System.Messaging.QueueAccessMode.Send))
        {
          try
          {
            sendQueue.Send(sendMessage);
          }
          finally
          {
            sendQueue.Close();
          }
          Thread.Sleep(1000);

        }

        // Six seconds cover the worker's 5-second receive; if the worker is still running,
        // task.Dispose throws and the catch marks the check failed.
        Task.WaitAll(new Task[] { task }, new TimeSpan(0, 0, 6));
        task.Dispose();
        result.Exceptions.AddRange(caught);

      }
      catch (Exception e)
      {
        result.Exceptions.Add(e);
        result.Successful = false;
      }


      string message = "This test tries to send a multicast message and will check if the message is received again.\r\n";
      message += "Only the receive operation is executed inside a thread.\r\n";
      message += "The test did {0}pass for this run.\r\n";
      message += "This indicates that the queues are {0}set up well.\r\n";
      if (result.Successful == false)
      {
        message += "Please check the permissions on the queue.\r\n";
      }
      string wellsetup = result.Successful ? "" : "not ";
      result.Message = String.Format(message, wellsetup);

      result.CheckName = System.Reflection.MethodBase.GetCurrentMethod().Name;
      return result;
    }



    private void CheckAndCreateQueue()
    {
      CheckAndCreateQueue(localPath);
    }

    private void CheckAndCreateQueue(string path)
    {
      // Only a queue created by this call is recorded; if Create throws, nothing is recorded and
      // the exception reaches the calling check.
      if (!MessageQueue.Exists(path))
      {
        MessageQueue.Create(path);
        createdQueues.Add(path);
      }
    }

    private void DeleteQueue(string path)
    {
      // Remove returns true only once per recorded path, so a repeated call, or a call for a queue
      // that already existed, does nothing.
      if (createdQueues.Remove(path))
      {
        MessageQueue.Delete(path);
      }
    }

    /// <summary>
    /// Called once from the constructor and relies on localPath still holding the caller's value.
    /// </summary>
    private void InitLocalPath()
    {
      if (localPath == null)
      {
        localPath = GetQueuePidName();
      }
      else
      {
        localPath = @".\PRIVATE$\" + localPath;
      }
    }

    private string GetQueuePidName()
    {
      // Combines the multicast address and the process id, e.g. address M and process 4242 give
      // .\PRIVATE$\M__4242, so separate processes use separate queues.
      return @".\PRIVATE$\" + multicastAddress + "__" + GetPID();
    }

    private string GetPID()
    {
      return Process.GetCurrentProcess().Id.ToString();
    }


  }


  /// <summary>
  /// Holds the outcome of one check: Successful and Message for the user, Exceptions for details,
  /// and Count, which the network interface check fills.
  /// </summary>
  public class CheckResult
  {
    public CheckResult()
    {
      // The list is created here and its setter is private, so callers can add to it but never
      // find it null.
      Exceptions = new List<Exception>();
    }

    public string CheckName { get; set; }
    public string ExternalCheckName { get; set; }
    public bool Successful { get; set; }
    public string Message { get; set; }
    public int Count { get; set; }
    public List<Exception> Exceptions { get; private set; }

  }
}
