/*
 * Delivers messages by topic name to listeners through one shared instance. Listeners are kept per
 * topic and combined into one handler chain; senders pass a key, text and data object that reach
 * listeners as MessageEventArgs. Sending never calls listeners directly: it queues a task that
 * posts the call to the resolved IDispatcher at idle priority, so SendMessage returns at once and
 * handlers run later.
 */
using Lorrolor.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lorrolor.Core
{
    /// <summary>
    /// 消息总线
    /// </summary>
    public class MessageBus
    {
        //自身静态实例
        static readonly MessageBus instance = new MessageBus();

        /// <summary>
        /// 默认消息总线
        /// </summary>
        public static MessageBus Default => instance;

        /// <summary>
        /// Keyed by topic name; entries are added by AddListener or RemoveListener and nothing here
        /// removes them.
        /// </summary>
        readonly Dictionary<string, MessageTopic> topics;

        private MessageBus()
        {
            topics = new Dictionary<string, MessageTopic>();
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="topic">消息主题</param>
        /// <param name="message">消息内容</param>
        /// <param name="item">消息对象</param>
        public void SendMessage(string topic,string key, string message, object item)
        {
            MessageTopic messageTopic = null;
            // A topic that has never been listened to has no entry, so messages sent to it before
            // the first AddListener are dropped.
            if (topics.TryGetValue(topic, out messageTopic))
            {
                messageTopic.SendMessage(this, new MessageEventArgs(key,message, item));
            }
        }

        /// <summary>
        /// 添加监听
        /// </summary>
        /// <param name="topic">消息主题</param>
        /// <param name="handler">监听处理</param>
        public void AddListener(string topic, MessageEventHandler handler)
        {
            MessageTopic messageTopic = null;
            // The first listener for a name creates its topic.
            if (!topics.TryGetValue(topic,out messageTopic))
            {
                messageTopic = new MessageTopic(topic);
                topics[topic] = messageTopic;
            }
            messageTopic.Message += handler;
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        /// <param name="topic">消息主题</param>
        /// <param name="handler">监听处理</param>
        public void RemoveListener(string topic, MessageEventHandler handler)
        {
            MessageTopic messageTopic = null;
            if (!topics.TryGetValue(topic, out messageTopic))
            {
                messageTopic = new MessageTopic(topic);
                topics[topic] = messageTopic;
            }
            messageTopic.Message -= handler;
        }

        class MessageTopic
        {
            /// <summary>
            /// Holds the combined chain; each add or remove replaces it with the chain returned by
            /// the Utils extension method.
            /// </summary>
            MessageEventHandler messageHandler;

            public event MessageEventHandler Message
            {
                add
                {
                    messageHandler = messageHandler.AddWeakEventHandler(value, true);
                }
                remove
                {
                    messageHandler = messageHandler.RemoveWeakEventHandler(value);
                }
            }

            public string Name { get; private set; }

            public MessageTopic(string name)
            {
                this.Name = name;
            }

            public void SendMessage(object sender, MessageEventArgs e)
            {
                // Two hops, a thread-pool task and then BeginInvoke at ApplicationIdle, so
                // handlers run on the dispatcher's thread after higher-priority work, and
                // IDispatcher is resolved again on every send.
                Task.Factory.StartNew(() => {
                    Resolver.Default.Resolve<IDispatcher>().BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(()=> {

                        // The field is read at delivery time, so the chain used is the one current
                        // when the dispatcher runs the call, not when the message was sent.
                        if (messageHandler != null)
                        {
                            messageHandler(sender, e);
                        }
                    }));
                });
            }

        }
        
    }

    /// <summary>
    /// 定义消息参数
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        readonly string message;
        readonly string key;
        readonly object data;
        /// <summary>
        /// 消息键
        /// </summary>
        public string Key => key;

        /// <summary>
        /// 消息参数
        /// </summary>
        public string Message => message;
        /// <summary>
        /// 数据
        /// </summary>
        public object Data => data;

        /// <summary>
        /// The argument order is key, then message, then data, matching the order SendMessage
        /// passes them.
        /// </summary>
        public MessageEventArgs(string key, string message,object data)
        {
            this.message = message;
            this.key = key;
            this.data = data;
        }
    }
}
