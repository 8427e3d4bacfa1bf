using Injection;
using NUnit.Framework;

namespace Tests.Framework
{
    public class InjectorTests
    {
        public interface IService { }
        public class Service : IService { }

        public class Client
        {
            [Inject] private IService _field;
            [Inject] public Service Property { get; private set; }
            public IService Field => _field;
        }

        [Test]
        public void MappedObjectsAreInjectedIntoInjectFieldsAndProperties()
        {
            var injector = new Injector();
            var service = new Service();
            injector.Map<IService>().ToValue(service);
            injector.Map<Service>().ToValue(service);
            var client = new Client();

            injector.Inject(client);

            Assert.AreSame(service, client.Field);
            Assert.AreSame(service, client.Property);
        }

        [Test]
        public void OneTypeMappedUnderTwoTypesIsOneInstance()
        {
            var injector = new Injector();
            injector.Map<IService>().ToSingleton(typeof(Service));
            injector.Map<Service>().AsSingleton();

            Assert.AreSame(injector.Get<Service>(), injector.Get<IService>());
        }

        [Test]
        public void ChildInjectorResolvesFromParent()
        {
            var parent = new Injector();
            parent.Map<IService>().ToSingleton(typeof(Service));

            Assert.IsInstanceOf<Service>(new Injector(parent).Get<IService>());
        }
    }
}
